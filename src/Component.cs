using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;

namespace LaborPAHs
{
    /// <summary>
    /// položka definující výsledek analýzy vzhledem ke složce v ISKO souboru
    /// </summary>
    public class Component
    {
        #region Konstrukce
        /// <summary>
        /// položka definující výsledek analýzy vzhledem ke složce v ISKO souboru
        /// </summary>
        /// <param name="analyseName">název analýzy</param>
        /// <param name="iSKOName">název složky v souboru ISKO</param>
        /// <param name="order">pořadové číslo</param>
        public Component(string analyseName, string iSKOName, int order) {
            // Unlike the property setters, the constructors store names untrimmed, so surrounding
            // spaces survive until a setter is used.
            m_AnalyseName = analyseName;
            m_ISKOName = iSKOName;
            m_Order = order;
        }

        /// <summary>
        /// položka definující výsledek analýzy vzhledem ke složce v ISKO souboru
        /// </summary>
        /// <param name="nodeItem">XML-node definující položku</param>
        internal Component(XmlNode nodeItem) {
            // AnalyseName and ISKOName are required attributes; Order is optional and stays 0 when
            // absent, so items saved without it sort first.
            m_AnalyseName = nodeItem.Attributes["AnalyseName"].Value;
            m_ISKOName = nodeItem.Attributes["ISKOName"].Value;
            if (nodeItem.Attributes["Order"] != null) {
                // The invariant format matches SaveToXMLNode, so a file written on one machine
                // reads back the same on another regardless of regional settings.
                m_Order = Convert.ToInt32(nodeItem.Attributes["Order"].Value,
                System.Globalization.NumberFormatInfo.InvariantInfo);
            }
        }
        #endregion
        #region Metody instance
        /// <summary>
        /// uloží položku do XML-uzlu
        /// </summary>
        /// <param name="nodeItem">XML-uzel</param>
        public void SaveToXMLNode(XmlNode nodeItem) {
            XmlDocument xmlDoc = nodeItem.OwnerDocument;
            XmlAttribute attr;

            attr = xmlDoc.CreateAttribute("AnalyseName");
            attr.Value = m_AnalyseName;

            XmlAttribute attrISKOName = xmlDoc.CreateAttribute("ISKOName");
            attrISKOName.Value = m_ISKOName;

            XmlAttribute attrOrder = xmlDoc.CreateAttribute("Order");
            attrOrder.Value = m_Order.ToString(
                System.Globalization.NumberFormatInfo.InvariantInfo);

            // Attributes are appended after all three are built; calling this twice on the same
            // node leaves duplicate attributes to the XML library's rules.
            nodeItem.Attributes.Append(attr);
            nodeItem.Attributes.Append(attrISKOName);
            nodeItem.Attributes.Append(attrOrder);
        }

        
        #endregion
        #region IComparer
        /// <summary>
        /// porovnávač pro řazení podle pořadí
        /// </summary>
        public static IComparer OrderComparer {
            // A new comparer is returned on each access; it holds no state, so sharing one would
            // behave the same.
            get { return new OrderComparerClass(); }
        }

        /// <summary>
        /// porovnávač pro řazení podle pořadí
        /// </summary>
        private class OrderComparerClass : IComparer {
            #region IComparer Members

            /// <summary>
            /// Both arguments must be Component instances; anything else, including null, fails in
            /// the cast or in the Order access.
            /// </summary>
            public int Compare(object x, object y) {
                Component compo1 = (Component)x;
                Component compo2 = (Component)y;
                return (compo1.Order.CompareTo(compo2.Order));
            }

            #endregion
        }
        #endregion
        #region Deklarace a inicializace proměnných
        /// <summary>
        /// název analýzy
        /// </summary>
        private string m_AnalyseName;
        /// <summary>
        /// pořadové číslo; 
        /// </summary>
        private int m_Order;
        /// <summary>
        /// odkaz na složku v souboru ISKO
        /// </summary>
        private string m_ISKOName;
        #endregion
        #region Vlastnosti
        /// <summary>
        /// název analýzy
        /// </summary>
        public string AnalyseName {
            get { return m_AnalyseName; }
            // Trim throws on null, so this setter does not accept null.
            set { m_AnalyseName = value.Trim(); }
        }

        /// <summary>
        /// název složky v souboru ISKO
        /// </summary>
        public string ISKOName {
            get { return m_ISKOName; }
            set { m_ISKOName = value.Trim(); }
        }

        /// <summary>
        /// pořadové číslo
        /// </summary>
        public int Order {
            get { return m_Order; }
        }
        /// <summary>
        /// je validní?
        /// </summary>
        public bool IsValid {
            get {
                // IsValid throws if either name is null, which the constructors allow.
                return (m_AnalyseName.Length > 0 && m_ISKOName.Length > 0);
            }
        }
        #endregion

        #region ToString
        /// <summary>
        /// text
        /// </summary>
        public override string ToString() {
            return string.Format(
                "Analyse: '{0}'; ISKO: '{1}'; Valid: {2}",
                m_AnalyseName, m_ISKOName, IsValid);
        }
        #endregion
    }
}
