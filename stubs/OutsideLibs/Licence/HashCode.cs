// Stand-in for the hash-code pair of the maker's licence library (HashCodeC computes a content
// ID, HashCodeH holds the codes and verifies the IDs they give), which can't be had. Own code,
// written from its one caller, LicenceSet.CheckLibraryDLL. The maker's IDs can't be had either,
// so HashCodeH holds none: VerifyID refuses every ID, and the library check always fails, as the
// rest of the licence stand-in refuses.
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

		public uint MaxIndex
		{
			get { return (uint)Code1.Length; }
		}

		/// <summary>
		/// No ID is held to compare with: every ID is refused.
		/// </summary>
		public bool VerifyID(uint index, ulong hashCode)
		{
			return false;
		}
	}
}
