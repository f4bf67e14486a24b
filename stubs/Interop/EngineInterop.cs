// Stand-in for three COM interop libraries of the simulators whose objects IAOLEngine holds as properties
// (APEOCom, SimEng, APServer in Interfaces_AOL.cs): the EO connection, the simulation engine and the
// server runtime. No compiled line calls a member of them, so only the types are declared.
namespace APConnect
{
    public interface APEngConnect
    {
    }
}

namespace ASCClassLib380
{
    public interface ASCSimulation
    {
    }
}

namespace APSERVERDLLLib
{
    public interface IAPServerRte
    {
    }
}
