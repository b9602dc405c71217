/*
 * Declares a read-only lookup from string keys to string values, with a Contains check alongside
 * Get.
 */
namespace VIEW.RENRODEX.Common
{
    public interface IReferralService
    {
        bool Contains(string key);
        string Get(string key);
    }
}
