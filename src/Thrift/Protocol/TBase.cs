/*
 * Thrift struct contracts: TBase adds Read to the Write method of TAbstractBase.
 */
namespace Thrift.Protocol
{
    public interface TAbstractBase
    {
        void Write(TProtocol tProtocol);
    }

    public interface TBase : TAbstractBase
    {
        void Read(TProtocol tProtocol);
    }
}
