/*
 * Groups the dialog and network services under one object so code can reach both.
 */
namespace ZenleFen.Interfaces
{
    public interface IApplicationObjects
    {
        IDialog Dialogs { get; }
        INetworkInterface NetworkInteface { get; }
    }
}
