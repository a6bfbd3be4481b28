/*
 * Keeps a set of Component objects keyed by their AnalyseName, which can be filled by hand or from
 * an XML file and written back to one. Load reads every Item element under a ComponentColl root,
 * builds a Component from each and passes it to Add. Save does the reverse, asking each Component
 * to fill a fresh Item element. Enumeration hands out a sorted snapshot ordered by
 * Component.OrderComparer, while Save and ValidItems walk the hashtable in its own order. A static
 * table of 211 code and name pairs is kept apart from the stored items and never touches the
 * hashtable.
 */
#region Using

using System;
using System.Xml;
using System.IO;
using System.Collections;

#endregion

namespace LaborPAHs
{
	public class ComponentColl : IEnumerable
	{
		#region Declaration

		/// <summary>
		/// Template for an empty document; {0} is filled with the root element name, so Save starts
		/// from a single empty ComponentColl element.
		/// </summary>
		private const string docXML = @"<?xml version=""1.0""?><{0}></{0}>"; 
		/// <summary>
		/// Root element name, used both to build the document in Save and as the first step of the
		/// path that Load selects.
		/// </summary>
		private const string nodeKeyCollection = @"ComponentColl"; 
		private const string nodeKeyItem = @"Item"; 
		/// <summary>
		/// Maps AnalyseName to Component. A key can appear only once, so any Add with a name
		/// already present throws from Hashtable.Add.
		/// </summary>
		private Hashtable m_ItemColl;

		#endregion		

		#region Constructors

		public ComponentColl()
		{
			// 100 is only the starting capacity; the table grows past it as items are added.
			m_ItemColl = new Hashtable(100);
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Adds the file's items to whatever is already held, because the table is not cleared
		/// first. An item whose AnalyseName is already present makes Add throw, and items added
		/// before that point stay in the collection.
		/// </summary>
		public void Load(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, references to outside resources such as a DTD are not fetched
			// while the document loads.
			doc.XmlResolver = null;
			try
			{
				// FileMode.Open fails if the file does not exist, so a missing file surfaces as an
				// exception rather than an empty collection.
				FileStream fs = new FileStream(fileName,FileMode.Open);
				try
				{
					doc.Load(fs);
				}
				finally
				{
					// The stream is closed even when parsing fails, and it is closed before the
					// nodes are read, since the whole document is already in memory.
					fs.Close();
				}

				// The path becomes "ComponentColl/Item", taken from the document node. A file
				// whose root has another name matches nothing, and the call adds no items without
				// reporting an error.
				string szPath = string.Format(@"{0}/{1}",nodeKeyCollection,nodeKeyItem);
				XmlNodeList nl = doc.SelectNodes(szPath); 

				foreach(XmlNode node in nl)
				{
					// Each Item node goes to the Component constructor, and the result goes
					// through Add, so the duplicate-key rule applies to file content too.
					this.Add(new Component(node));
				}
			}
			catch(Exception ex)
			{
				throw(ex);
			}
		}
		
		/// <summary>
		/// Builds the whole document in memory before opening the file, so an exception thrown by
		/// SaveToXMLNode leaves any existing file untouched.
		/// </summary>
		public void Save(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(string.Format(docXML,nodeKeyCollection));
			
			XmlNode nodeItem;

			// Items are written in hashtable order, not in the OrderComparer order used by
			// enumeration, so the order of Item elements in the file is not defined. Load does not
			// depend on that order.
			foreach(Component item in m_ItemColl.Values)
			{
				// An empty namespace string gives a plain Item element, which matches the
				// unprefixed path that Load selects.
				nodeItem = doc.CreateNode( XmlNodeType.Element, nodeKeyItem, string.Empty);
				item.SaveToXMLNode(nodeItem);
				doc.DocumentElement.AppendChild(nodeItem);
			}

			try
			{
				// FileMode.Create overwrites an existing file or creates a new one.
				FileStream fs = new FileStream(fileName,FileMode.Create);
				try
				{
					doc.Save(fs);
				}
				finally
				{
					fs.Close();
				}
			}
			catch(Exception ex)
			{
				throw(ex);
			}

		}

		public void Clear()
		{
			m_ItemColl.Clear();
		}

		public int Count 
		{ 
			get
			{
				return m_ItemColl.Count;
			}
		}
		/// <summary>
		/// Throws if analyseName is already a key, because it goes through Add(Component).
		/// </summary>
		public void Add(string analyseName, string iSKOName, int order)
		{
			Component comp = new Component(analyseName,iSKOName,order);
			Add(comp);
		}
		/// <summary>
		/// Unlike the other overloads, this one ignores a name that is already present instead of
		/// throwing. A new entry gets an empty ISKO name and order -1.
		/// </summary>
		public void Add(string analyseName)
		{
			if(!m_ItemColl.ContainsKey(analyseName))
			{
				Add(new Component(analyseName,string.Empty,-1));
			}
		}
		/// <summary>
		/// Hashtable.Add throws on a duplicate key and on a null key, so a Component whose
		/// AnalyseName is null cannot be stored.
		/// </summary>
		public void Add(Component component)
		{
			m_ItemColl.Add(component.AnalyseName,component);
		}
		/// <summary>
		/// Replaces the contents with the other collection's items. Enumerating componentColl
		/// yields its sorted snapshot, and the same Component objects are stored here, not copies,
		/// so later changes to an item show in both collections.
		/// </summary>
		public void Update(ComponentColl componentColl)
		{
			m_ItemColl.Clear();
			foreach(Component comp in componentColl)
			{
				m_ItemColl.Add(comp.AnalyseName,comp );
			}
		}
		/// <summary>
		/// Compares keys with Hashtable's default string comparison, which is case-sensitive, so
		/// "BaP" and "bap" count as different names.
		/// </summary>
		public bool IsExists(string analyseName)
		{
			return m_ItemColl.ContainsKey(analyseName);
		}
		/// <summary>
		/// A missing name gives null: the hashtable indexer returns null, and "as" passes it
		/// through rather than throwing.
		/// </summary>
		public Component GetItemByAnalyseName(string componentName)
		{
			return m_ItemColl[componentName] as Component;
		}

		/// <summary>
		/// Get only valid items
		/// </summary>
		public ArrayList ValidItems
		{
			get
			{
				// A new list is built on each read, so callers may change it freely. Its order is
				// the hashtable's, not the sorted enumeration order.
				ArrayList alRet = new ArrayList();
				
				foreach(Component item in m_ItemColl.Values)
				{
					if(item.IsValid)
					{
						alRet.Add(item);
					}
				}
				return alRet;
			}
		}

		#endregion

		#region Static members
		/// <summary>
		/// Takes the first element of each pair in table order. For example, entry 0 gives "A" and
		/// entry 16 gives "BaP", and the result always has 211 names.
		/// </summary>
		public static string[] GetISKO2ComponentNames()
		{
			// The table is rebuilt on every call, so each caller receives its own arrays.
			string [][] arr = GetISKO2Components();
			string[] arRet = new string[arr.Length];
			for(int i = 0; i < arRet.Length; i++)
			{
				arRet[i] = arr[i][0];
			}
			return arRet;
		}

		public static string[][] GetISKO2Components()
			{
				// Each entry is a two-element array holding a short code at index 0 and a display
				// name at index 1. The size of 211 must match the highest index plus one; an index
				// past 210 throws, and a skipped index leaves a null entry that breaks
				// GetISKO2ComponentNames.
				string[][] jagged_ar = new string[211][];
				jagged_ar[0] = new string[]{"A","antracen"};
				jagged_ar[1] = new string[]{"Ac","acenaften"};
				jagged_ar[2] = new string[]{"ACET","acetylen"};
				jagged_ar[3] = new string[]{"Acl","acenaftylen"};
				jagged_ar[4] = new string[]{"Aer_stat","Aerosole status"};
				jagged_ar[5] = new string[]{"Aer_thr","Aerosole through"};
				jagged_ar[6] = new string[]{"Ag","stříbro"};
				jagged_ar[7] = new string[]{"AKNL","akrylonitryl"};
				jagged_ar[8] = new string[]{"Al","hliník"};
				jagged_ar[9] = new string[]{"Alf_bet","Alfa+beta artif"};
				jagged_ar[10] = new string[]{"Alf_nat","Alfa natural"};
				jagged_ar[11] = new string[]{"alpha_HCH","alfa-HCH"};
				jagged_ar[12] = new string[]{"As","arsen"};
				jagged_ar[13] = new string[]{"Au","zlato"};
				jagged_ar[14] = new string[]{"Ba","barium"};
				jagged_ar[15] = new string[]{"BaA","benzo(a)antracen"};
				jagged_ar[16] = new string[]{"BaP","benzo(a)pyren"};
				jagged_ar[17] = new string[]{"BbF","benzo(b)fluoranten"};
				jagged_ar[18] = new string[]{"Be","beryllium"};
				jagged_ar[19] = new string[]{"Beta_art","Beta artificial"};
				jagged_ar[20] = new string[]{"beta_HCH","beta-HCH"};
				jagged_ar[21] = new string[]{"Beta_nat","Beta natural"};
				jagged_ar[22] = new string[]{"BghiPRL","benzo(g,h,i)perylen"};
				jagged_ar[23] = new string[]{"BkF","benzo(k)fluoranten"};
				jagged_ar[24] = new string[]{"Br","brom"};
				jagged_ar[25] = new string[]{"BS","černý dým"};
				jagged_ar[26] = new string[]{"BZN","benzen"};
				jagged_ar[27] = new string[]{"Ca","vápník"};
				jagged_ar[28] = new string[]{"CCl4","chlorid uhličitý"}; 
				jagged_ar[29] = new string[]{"Cd","kadmium"};
				jagged_ar[30] = new string[]{"CHC","chlorované uhlovodíky - suma"};
				jagged_ar[31] = new string[]{"CHEX","cyklohexan"}; 
				jagged_ar[32] = new string[]{"CH4","metan"};
				jagged_ar[33] = new string[]{"Cl","chlor"};
				jagged_ar[34] = new string[]{"CLB","chlorbenzen"}; 
				jagged_ar[35] = new string[]{"CM","chlormetan"}; 
				jagged_ar[36] = new string[]{"CO","oxid uhelnatý"};
				jagged_ar[37] = new string[]{"Co","kobalt"};
				jagged_ar[38] = new string[]{"COR","koronen"};
				jagged_ar[39] = new string[]{"CO2","oxid uhličitý"};				
				jagged_ar[40] = new string[]{"CP","cyklopentan"};
				jagged_ar[41] = new string[]{"Cr","chrom"}; 
				jagged_ar[42] = new string[]{"CRY","chrysen"};
				jagged_ar[43] = new string[]{"Cs","cesium"}; 
				jagged_ar[44] = new string[]{"CS2","sirouhlík"};
				jagged_ar[45] = new string[]{"Cu","měd"}; 
				jagged_ar[46] = new string[]{"DBahA","dibenzo(a,h)antracen"};
				jagged_ar[47] = new string[]{"DCLs","dichlorbenzeny - suma"}; 
				jagged_ar[48] = new string[]{"DCM","dichlormetan"}; 
				jagged_ar[49] = new string[]{"DC12","1,2-dichlorbenzen"}; 
				jagged_ar[50] = new string[]{"DC13","1,3-dichlorbenzen"}; 
				jagged_ar[51] = new string[]{"DC14","1,4-dichlorbenzen"}; 
				jagged_ar[52] = new string[]{"delta_HCH","delta-HCH"};
				jagged_ar[53] = new string[]{"DMB22","2,2-dimetylbutan"}; 
				jagged_ar[54] = new string[]{"DMB23","2,3-dimetylbutan"}; 
				jagged_ar[55] = new string[]{"EBZN","etylbenzen"}; 
				jagged_ar[56] = new string[]{"ETAN","etan"};
				jagged_ar[57] = new string[]{"ETEN","eten"};
				jagged_ar[58] = new string[]{"F","fluor"};
				jagged_ar[59] = new string[]{"Fe","železo"};
				jagged_ar[60] = new string[]{"FEN","fenantren"};
				jagged_ar[61] = new string[]{"Fl","fluoren"};
				jagged_ar[62] = new string[]{"FLU","fluoranten"}; 
				jagged_ar[63] = new string[]{"FNL","fenol"};
				jagged_ar[64] = new string[]{"F11","Freon 11"}; 
				jagged_ar[65] = new string[]{"F113","Freon 113"}; 
				jagged_ar[66] = new string[]{"F12","Freon 12"}; 
				jagged_ar[67] = new string[]{"Ga","gallium"}; 
				jagged_ar[68] = new string[]{"gamma_HCH","gama-HCH"};
				jagged_ar[69] = new string[]{"Ge","germanium"}; 
				jagged_ar[70] = new string[]{"GLRD","sluneční záření"};
				jagged_ar[71] = new string[]{"h","relativní vlhkost vzduchu"};
				jagged_ar[72] = new string[]{"HCB","hexachlorbenzen"}; 
				jagged_ar[73] = new string[]{"HCH","hexachlorcyklohexan"};
				jagged_ar[74] = new string[]{"HCHO","formaldehyd"};
				jagged_ar[75] = new string[]{"HCl","chlorovodík"};
				jagged_ar[76] = new string[]{"HF","flouorovodík"};
				jagged_ar[77] = new string[]{"Hg","rtuť"};
				jagged_ar[78] = new string[]{"HNO3","kyselina dusičná"};
				jagged_ar[79] = new string[]{"H2S","sirovodík"};
				jagged_ar[80] = new string[]{"I","jod"};
				jagged_ar[81] = new string[]{"IBUT","i-butan"}; 
				jagged_ar[82] = new string[]{"IHEP","i-heptan"};
				jagged_ar[83] = new string[]{"IHEX","i-hexan"}; 
				jagged_ar[84] = new string[]{"I_OKT","i-oktan"}; 
				jagged_ar[85] = new string[]{"IPEN","i-pentan"}; 
				jagged_ar[86] = new string[]{"ISOP","isopren"}; 
				jagged_ar[87] = new string[]{"I123cdP","ideno(1,2,3-cd)pyren"};
				jagged_ar[88] = new string[]{"Jod_st","Jod status"};
				jagged_ar[89] = new string[]{"Jod_thr","Jod through"};
				jagged_ar[90] = new string[]{"Jodx120","Jodx120"}; 
				jagged_ar[91] = new string[]{"Jodx3","Jodx3"}; 
				jagged_ar[92] = new string[]{"Jod_120","Jod 120"};
				jagged_ar[93] = new string[]{"Jod_3","Jod 3"};
				jagged_ar[94] = new string[]{"K","draslík"};
				jagged_ar[95] = new string[]{"La","lanthan"}; 
				jagged_ar[96] = new string[]{"MCPT","metylcyklopentan"}; 
				jagged_ar[97] = new string[]{"Mg","hořčík"};
				jagged_ar[98] = new string[]{"MHP23","2+3 metylheptan"}; 
				jagged_ar[99] = new string[]{"MH23","2+3 metylhexan"}; 
				jagged_ar[100] = new string[]{"MIHE","výška směšovací vrstvy"};
				jagged_ar[101] = new string[]{"Mn","mangan"};
				jagged_ar[102] = new string[]{"Mo","molybden"};
				jagged_ar[103] = new string[]{"MPXY","m,p-xylen"}; 
				jagged_ar[104] = new string[]{"MP23","2+3 metylpentan"}; 
				jagged_ar[105] = new string[]{"MXY","m-xylen"}; 
				jagged_ar[106] = new string[]{"N","naftalen"};
				jagged_ar[107] = new string[]{"Na","sodík"};
				jagged_ar[108] = new string[]{"NBUT","n-butan"}; 
				jagged_ar[109] = new string[]{"NBV","počet velkých projíždějících vozidel"};
				jagged_ar[110] = new string[]{"NHEP","n-heptan"};
				jagged_ar[111] = new string[]{"NHEX","n-hexan"}; 
				jagged_ar[112] = new string[]{"NH3","amoniak"};
				jagged_ar[113] = new string[]{"NH4","amonné ionty - částice"}; 
				jagged_ar[114] = new string[]{"Ni","nikl"};
				jagged_ar[115] = new string[]{"NMHC","nemetanové uhlovodíky"}; 
				jagged_ar[116] = new string[]{"NMV","počet středně velkých projíždějících vozidel"}; 
				jagged_ar[117] = new string[]{"NMVOC","nemetan. těkavé organické látky-suma"};
				jagged_ar[118] = new string[]{"NO","oxid dusnatý"};
				jagged_ar[119] = new string[]{"N_OKT","n-oktan"}; 
				jagged_ar[120] = new string[]{"NONN","nonan"}; 
				jagged_ar[121] = new string[]{"NOx","oxidy dusíku"}; 
				jagged_ar[122] = new string[]{"NO2","oxid dusičitý"};
				jagged_ar[123] = new string[]{"NO3","dusičnany - částice"}; 
				jagged_ar[124] = new string[]{"NPEN","n-pentan"}; 
				jagged_ar[125] = new string[]{"NSV","počet malých projíždějících vozidel"}; 
				jagged_ar[126] = new string[]{"OXY","o-xylen"}; 
				jagged_ar[127] = new string[]{"O3","ozon"};
				jagged_ar[128] = new string[]{"p","atmosférický tlak"};
				jagged_ar[129] = new string[]{"PAHs","polycyklické aromatické uhlovodíky-suma"}; 
				jagged_ar[130] = new string[]{"PAHs_TEQ","toxický ekvivalent sumy PAH"}; 
				jagged_ar[131] = new string[]{"PAN","peroxyacetylnitrat"};
				jagged_ar[132] = new string[]{"Pb","olovo"};
				jagged_ar[133] = new string[]{"Pb207/206","poměr izotopů 207Pb/206Pb"};
				jagged_ar[134] = new string[]{"Pb208/206","poměr izotopů 208Pb/206Pb"};
				jagged_ar[135] = new string[]{"PCBs","polychlorované bifenyly-suma"}; 
				jagged_ar[136] = new string[]{"PCB101","PCB101"}; 
				jagged_ar[137] = new string[]{"PCB118","PCB118"}; 
				jagged_ar[138] = new string[]{"PCB138","PCB138"}; 
				jagged_ar[139] = new string[]{"PCB153","PCB153"}; 
				jagged_ar[140] = new string[]{"PCB180","PCB180"}; 
				jagged_ar[141] = new string[]{"PCB28","PCB28"}; 
				jagged_ar[142] = new string[]{"PCB52","PCB52"}; 
				jagged_ar[143] = new string[]{"PCDDs/Fs","polychlorované dibenzo-p-dioxiny/furany-suma"}; 
				jagged_ar[144] = new string[]{"Pd","palladium"}; 
				jagged_ar[145] = new string[]{"PeCB","pentachlorbenzen"}; 
				jagged_ar[146] = new string[]{"PeCDD","1,2,3,7,8-PeCDD"}; 
				jagged_ar[147] = new string[]{"P","fosfor"};
				jagged_ar[148] = new string[]{"PM1","Suspendované částice frakce PM1"}; 
				jagged_ar[149] = new string[]{"PM10","Suspendované částice frakce PM10"}; 
				jagged_ar[150] = new string[]{"PM2,5","Jemné suspendované částice frakce PM2,5"}; 
				jagged_ar[151] = new string[]{"POPs","persistentní organické látky-suma"}; 
				jagged_ar[152] = new string[]{"pp_DDD","p,p'-DDD"}; 
				jagged_ar[153] = new string[]{"pp_DDE","p,p'-DDE"}; 
				jagged_ar[154] = new string[]{"pp_DDT","p,p'-DDT"}; 
				jagged_ar[155] = new string[]{"PRPA","propan"}; 
				jagged_ar[156] = new string[]{"PRPE","propen"}; 
				jagged_ar[157] = new string[]{"PXY","p-xylen"}; 
				jagged_ar[158] = new string[]{"PYR","pyren"}; 
				jagged_ar[159] = new string[]{"RAD_A","RAD_A"}; 
				jagged_ar[160] = new string[]{"RAD_B","RAD_B"}; 
				jagged_ar[161] = new string[]{"RAD_C","RAD_C"}; 
				jagged_ar[162] = new string[]{"RAIN","množství srážek"}; 
				jagged_ar[163] = new string[]{"Rb","rubidium"}; 
				jagged_ar[164] = new string[]{"Rh","rhodium"}; 
				jagged_ar[165] = new string[]{"S","síra"};
				jagged_ar[166] = new string[]{"Sb","antimon"}; 
				jagged_ar[167] = new string[]{"SBUT","suma butenu"}; 
				jagged_ar[168] = new string[]{"Sc","skandium"}; 
				jagged_ar[169] = new string[]{"Se","selen"}; 
				jagged_ar[170] = new string[]{"Si","křemík"};
				jagged_ar[171] = new string[]{"Sn","cín"}; 
				jagged_ar[172] = new string[]{"SNH4","suma amonných iontů"}; 
				jagged_ar[173] = new string[]{"SNO3","suma dusičnanových iontů"}; 
				jagged_ar[174] = new string[]{"SOx","suma oxidů síry"}; 
				jagged_ar[175] = new string[]{"SO2","oxid siřičitý"}; 
				jagged_ar[176] = new string[]{"SO4","sírany - částice"}; 
				jagged_ar[177] = new string[]{"SPM","prašný aerosol"}; 
				jagged_ar[178] = new string[]{"SPTN","suma pentenu"}; 
				jagged_ar[179] = new string[]{"Sr","stroncium"}; 
				jagged_ar[180] = new string[]{"STYR","styren"}; 
				jagged_ar[181] = new string[]{"SUND","délka slunečního svitu"};
				jagged_ar[182] = new string[]{"T","teplota (blíže neurčená)"};
				jagged_ar[183] = new string[]{"TCDF","1,3,7,8-TCDF"}; 
				jagged_ar[184] = new string[]{"TCE","trichloretan"}; 
				jagged_ar[185] = new string[]{"TCL","trichlormetan"}; 
				jagged_ar[186] = new string[]{"TCM","trichloretylen"}; 
				jagged_ar[187] = new string[]{"Te","tellur"}; 
				jagged_ar[188] = new string[]{"TECE","tetrachloretylen"}; 
				jagged_ar[189] = new string[]{"THC","totální uhlovodíky"}; 
				jagged_ar[190] = new string[]{"Ti","titan"}; 
				jagged_ar[191] = new string[]{"Tl","thallium"}; 
				jagged_ar[192] = new string[]{"TLN","toluen"}; 
				jagged_ar[193] = new string[]{"TMBs","trimetylbenzeny - suma"}; 
				jagged_ar[194] = new string[]{"TMB124","1,2,4-trimetylbenzen"}; 
				jagged_ar[195] = new string[]{"TMB135","1,3,5-trimetylbenzen"}; 
				jagged_ar[196] = new string[]{"T10m","teplota 10m nad terénem"};
				jagged_ar[197] = new string[]{"T2m","teplota 2m nad terénem"};
				jagged_ar[198] = new string[]{"UVb","UVb"};
				jagged_ar[199] = new string[]{"V","vanad"};
				jagged_ar[200] = new string[]{"VC","vinylchlorid"}; 
				jagged_ar[201] = new string[]{"W","wolfram"};
				jagged_ar[202] = new string[]{"WD","směr větru"};
				jagged_ar[203] = new string[]{"WDm","směr 30min maxima větru"}; 
				jagged_ar[204] = new string[]{"WROSE","větrná růžice"}; 
				jagged_ar[205] = new string[]{"WV","rychlost větru"};
				jagged_ar[206] = new string[]{"WVm","30min maximum rychlosti větru"}; 
				jagged_ar[207] = new string[]{"XYs","xyleny-suma"}; 
				jagged_ar[208] = new string[]{"Y","yttrium"};
				jagged_ar[209] = new string[]{"Zn","zinek"};
				jagged_ar[210] = new string[]{"Zr","zirkonium"};				
				return jagged_ar;
			}


		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Copies the values into a new list and sorts that copy, so a caller can add or remove
		/// items while looping without the enumerator failing. Changes made during the loop do not
		/// appear in the current pass, and every call pays for a copy and a sort.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			ArrayList al = new ArrayList(m_ItemColl.Values);
			// Sorting depends on Component.OrderComparer. Items created by Add(string) all carry
			// order -1, so how they rank is left to that comparer.
			al.Sort(Component.OrderComparer);
			return al.GetEnumerator();
		}
		#endregion

	}
}
