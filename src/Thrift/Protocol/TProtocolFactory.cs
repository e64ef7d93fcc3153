/*
 * Factory contract that builds a Thrift protocol over a given transport.
 */
using Thrift.Transport;

namespace Thrift.Protocol
{
    public interface TProtocolFactory
    {
        TProtocol GetProtocol(TTransport trans);
    }
}
