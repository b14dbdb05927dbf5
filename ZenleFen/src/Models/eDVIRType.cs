/*
 * Names four sections: front and engine, coupling, in-cab and trailer.
 */
namespace ZenleFen.Models
{
    public enum eDVIRType
    {
        FrontAndEngine,
        Coupling,
        InCab,
        Trailer
    }
}
