/*
 * Pairs one ACB3_Defaults with one ACB3_Limits; a derived class assigns both, and callers read
 * them through DefaultSet and LimitsSet.
 */
using Torvomex.Library;

namespace Torvomex.ACB3A259
{
    public abstract class ACB3_Parameters
    {
        protected ACB3_Defaults _Defaults;
        protected ACB3_Limits _Limits;
        public ACB3_Defaults DefaultSet { get { return _Defaults; } }
        public ACB3_Limits LimitsSet { get { return _Limits; } }
    }
}
