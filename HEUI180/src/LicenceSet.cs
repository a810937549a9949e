using Torvomex.Library;
using System;

namespace HEUI180
{
    public static class LicenceSet
    {
        //Maintenance licence
        public static LicenceMaintenance Maintain;
        //Core program licence
        public static LicenceCore MagmahCore;
        //Advanced functions licence
        public static LicenceFeature AdvancedFn;

        private static DateTime m_LastCheck;

        static LicenceSet()                     //Don't do licensing here, MessageBoxes will set progress bar dancing
        {
            // The timer starts at type initialisation, so the first reload waits for the test
            // below to pass.
            m_LastCheck = DateTime.Now;
        }
        public static void CheckLicences()
        {
            // Tests only the Hours component of the elapsed time. For example, 2 h 10 min reloads
            // and 1 h 59 min does not. Each reload restarts the timer.
            if ((DateTime.Now-m_LastCheck).Hours>1)
	        {
                m_LastCheck=DateTime.Now;

                //Maintenance licence
                Maintain.Reload();
                //Core program licence
                MagmahCore.Reload();
                //Advanced functions licence
                AdvancedFn.Reload();
	        }
        }
        public static bool CheckLibraryDLL()
        {
            HashCodeC HashCodeType = new HashCodeC();         //Instance of new hashcode type
            HashCodeH HashCodeDataContainer = new HashCodeH();   //Instance of new hashcode container (use separate data container for this)
            bool IdActive = false;                                               //Pass flag to calling process
            Random RandomIndex = new Random();
            // With the post-increment test the loop runs at most twice and stops at the first
            // verified ID.
            const uint MaxTryCount = 2;                       //For second hash identification check
            uint TryCount = 0;
            ulong[] LocalData = { 0x0UL, 0x0UL, 0x0UL, 0x0UL }; //To spoof ident attempts

            while (!IdActive && (TryCount++ < MaxTryCount))
            {
                // Each attempt picks an index from 0 to MaxIndex-1.
                uint RandomNum = (uint)RandomIndex.Next((int)HashCodeDataContainer.MaxIndex);                  //Random data selection

                ulong HashCodeCrypted = HashCodeType.ContentID(ref HashCodeDataContainer.Code1[RandomNum],        //Pass maipulated hash code
                                  ref HashCodeDataContainer.Code2[RandomNum], ref LocalData);    //Must modify random selection data upon each library dll build

                IdActive = HashCodeDataContainer.VerifyID(RandomNum, HashCodeCrypted);  //Use dll verification code                 
            }
            return (IdActive); //Return code
        }

        //Secure license filenames
        public struct LicenseFilename
        {
            public static string Maintain = "Lic_CRs_0.lf";
            public static string MagmahCore = "Lic_HEu_1.lf";
            public static string AdvancedFn = "Lic_CRs_5.lf";
        }
    }
}
