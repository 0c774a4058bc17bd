/*
 * Sets up the IT8232 base for an M.2 SSD with the MDot2_SSD slave address, the platform, the path,
 * spXml prefixed by that path, and SMBus channel 0.
 */
namespace LedLib2.LedDevsUseIT8232
{
    public class AOR_MDot2SSD : IT8232
    {
        public byte smbus_ch { get; set; }

        public AOR_MDot2SSD(string _cur_path, PLATFORM _plat)
        {
            slaveAddr = (byte)LedDevsUseIT8232.MDot2_SSD;
            m_Platform = _plat;
            CurrentPath = _cur_path;
            smbus_ch = 0;
            spXml = spXml.Insert(0, _cur_path);
        }
    }
}
