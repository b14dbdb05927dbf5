/*
 * Declares one async call that returns a photo for the chosen MediaAction.
 */
using System.Threading.Tasks;

namespace ZenleFen.LogFuelReceiptMediaHelper.Contracts
{
    public interface ILogFuelReceiptMedia
    {
        Task<IPhoto> TakeMediaAsync(MediaAction action);
    }
}
