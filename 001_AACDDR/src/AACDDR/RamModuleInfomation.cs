/*
 * Pairs a memory module's manufacturer and part-number strings in a nested struct; the outer class
 * itself holds no state or logic.
 */
using System;


namespace AACDDR
{
    public class RamModuleInfomation
    {

        public RamModuleInfomation()
        {

        }

        public struct RamModuleInfo
        {
            public String mManufacture;
            public String mPartNumber;
            public RamModuleInfo(String mf, String parNum)
            {
                mManufacture = mf;
                mPartNumber = parNum;
            }
        }

    }
}
