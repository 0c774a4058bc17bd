/*
 * Sets up the IT8232 base for a PCIe SSD card with the PCIe_SSD slave address, the platform, the
 * path and a path-prefixed spXml.
 */
namespace LedLib2.LedDevsUseIT8232
{
    class AOR_PCIeSSDCard : IT8232
    {
        
        public AOR_PCIeSSDCard(string _cur_path, PLATFORM _plat)
        {
            slaveAddr = (byte)LedDevsUseIT8232.PCIe_SSD;
            m_Platform = _plat;
            CurrentPath = _cur_path;
            spXml = spXml.Insert(0, _cur_path);
        }

    }
}
