/*
 * Stand-in for the eSellerate purchase and activation control, a billing and licence service that
 * can't be reached here. No purchase completes (-1) and no serial number is accepted (-25002, the
 * code for a failed activation), so the add-in stays in its trial.
 */
namespace ESELLERATECONTROL350Lib
{
    public class eSellerClass
    {
        public int Purchase(string publisherId, string skuId, string previewCertificate, string supportUrl, string title, string message, int flags, object reserved1, object reserved2, object reserved3, object reserved4, object reserved5)
        {
            return -1;
        }

        public int ActivateSerialNumber(string publisherId, string activationId, string serialNumber, int flags)
        {
            return -25002;
        }

        public int ManualActivateSerialNumber(string publisherId, string activationId, string serialNumber, string title, string message)
        {
            return -25002;
        }
    }
}
