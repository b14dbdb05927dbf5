/*
 * Names the four levels of a work request, listed from area down to complaint.
 */
namespace ZenleFen.Models
{
    public enum WorkRequestType
    {
        Area,
        SubArea,
        Position,
        Complaint
    }
}
