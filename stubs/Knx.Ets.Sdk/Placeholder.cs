// Stand-in for the ETS SDK (Knx.Ets.Sdk): ETS is the host program and is not here.
namespace Knx.Ets.Sdk
{
}
