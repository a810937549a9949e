/*
 * Looks up integer settings in an XML config file with a path of the form //DataName/UnitName, one
 * lookup per unit name, and returns them in the same order as the names.
 */
namespace Torvomex.Library
{
	// Generic load the DP values from an XML config file.
	public class DPConfig
	{
		private const string m_Group = "//";
		
		private XmlCfgFile DPF;
		public DPConfig(string CfgPath)
		{
			DPF = new XmlCfgFile(CfgPath);
		}
		public int[] ValuesFor(string DataName,string[] UnitNames)
		{
			int count = UnitNames.Length;
			int[] DPvalues = new int[count];
			for(int i=0;i<count;i++)
			{
				// -1 is passed as the fallback value, which SIdpSet treats as not set.
				DPvalues[i] = DPF.GetValue<int>(m_Group+DataName+"/"+UnitNames[i],-1);
			}
			return DPvalues;
		}
		public int ValueFor(string DataName,string UnitName)
		{
			return DPF.GetValue<int>(m_Group+DataName+"/"+UnitName,-1);
		}
	}
}
