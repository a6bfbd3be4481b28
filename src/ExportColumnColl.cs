using System;
using System.Collections;
using Microsoft.Win32;

namespace LaborPAHs
{
    /// <summary>
    /// sloupec exportního souboru
    /// </summary>
    public class ExportColumn
    {
        /// <summary>
        /// sloupec exportního souboru; název je zpočátku klíč
        /// </summary>
        /// <param name="key">klíč sloupce</param>
        /// <param name="comment">popis sloupce</param>
        public ExportColumn(string key, string comment) {
            m_Key = key;
            m_Name = key;
            m_Comment = comment;
        }

        /// <summary>
        /// klíč sloupce
        /// </summary>
        public string Key {
            get { return m_Key; }
        }

        /// <summary>
        /// název sloupce v exportu
        /// </summary>
        public string Name {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// popis sloupce
        /// </summary>
        public string Comment {
            get { return m_Comment; }
        }

        public override string ToString() {
            return string.Format("Key: '{0}'; Name: '{1}'", m_Key, m_Name);
        }

        private string m_Key;
        private string m_Name;
        private string m_Comment;
    }

    /// <summary>
    /// sloupce exportního souboru, které nejsou veličinami
    /// </summary>
    public class ExportColumnColl : IEnumerable
    {
        private const string RegKeyPrefix = "ExportColumn_";

        private ExportColumn[] m_ItemColl = new ExportColumn[] {
            new ExportColumn("MP_CODE", "kód stanice"),
            new ExportColumn("PARALLEL_ORDER", "pořadí paralelního vzorku"),
            new ExportColumn("DATE", "začátek expozice"),
            new ExportColumn("MT_ABBREV", "zkratka typu vzorku"),
            new ExportColumn("SAMPLE_ID", "jméno souboru s analýzou")
        };

        public int Count {
            get { return m_ItemColl.Length; }
        }

        /// <summary>
        /// sloupec podle klíče, nebo null
        /// </summary>
        public ExportColumn GetColumnByKey(string key) {
            foreach (ExportColumn column in m_ItemColl) {
                if (column.Key == key) {
                    return column;
                }
            }
            return null;
        }

        /// <summary>
        /// načte názvy sloupců; neuložený název zůstane výchozí
        /// </summary>
        public void Load(RegistryKey key) {
            foreach (ExportColumn column in m_ItemColl) {
                column.Name = Convert.ToString(key.GetValue(RegKeyPrefix + column.Key, column.Name));
            }
        }

        /// <summary>
        /// uloží názvy sloupců
        /// </summary>
        public void Save(RegistryKey key) {
            foreach (ExportColumn column in m_ItemColl) {
                key.SetValue(RegKeyPrefix + column.Key, column.Name);
            }
        }

        public IEnumerator GetEnumerator() {
            return m_ItemColl.GetEnumerator();
        }
    }
}
