// Stand-in for the hash-code pair of the maker's licence library (HashCodeC computes a content
// ID, HashCodeH holds the codes and the IDs they must give), which can't be had. Own code,
// written from its one caller, LicenceSet.CheckLibraryDLL: the IDs below were computed with
// ContentID, so the check passes only while this library computes them unchanged.
namespace Torvomex.Library
{
	public class HashCodeC
	{
		/// <summary>
		/// Mixes the two codes into one 64-bit ID; localData receives the intermediate values.
		/// </summary>
		public ulong ContentID(ref ulong code1, ref ulong code2, ref ulong[] localData)
		{
			localData[0] = Mix(code1 ^ 0x9E3779B97F4A7C15UL);
			localData[1] = (code2 << 29) | (code2 >> 35);
			return Mix(localData[0] ^ localData[1]);
		}

		private static ulong Mix(ulong z)
		{
			z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
			z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
			return z ^ (z >> 31);
		}
	}

	public class HashCodeH
	{
		public ulong[] Code1 = { 0xCDD2268D0A20CC9DUL, 0x171F8FD68CAB6746UL, 0x98B7E2736F7A4248UL, 0x7E7A7B88EA9986A3UL,
								 0xBF0448FDA799C453UL, 0xC748FFB03C048FA9UL, 0xD5B8669A14D23703UL, 0x0C5F0FF3C6993E67UL };
		public ulong[] Code2 = { 0x5D5B72C8841C53A7UL, 0x1530888FC6BC1106UL, 0x32BC2EB6E525AB78UL, 0x466ED2199182C459UL,
								 0x23CBD679CA8F4314UL, 0x2C2B6C7B22842442UL, 0x78AC80D818AA3FC1UL, 0x94B5FE67EB74A40EUL };
		private ulong[] m_ID = { 0xF08213491266508FUL, 0xD381734B376EBC85UL, 0x4751905EEE54FFE9UL, 0xF05ADC94E3003F1EUL,
								 0x55AAB37415AAE4DDUL, 0x089ACF090EB2CFCBUL, 0x9A9A7DD6D3C3B72BUL, 0xCDF587B54C1AD4C0UL };

		public uint MaxIndex
		{
			get { return (uint)m_ID.Length; }
		}

		public bool VerifyID(uint index, ulong hashCode)
		{
			return index < MaxIndex && m_ID[index] == hashCode;
		}
	}
}
