/*
 * Thrift processor contract: reads from iprot, writes to oprot and returns a bool.
 */
using Thrift.Protocol;

namespace Thrift
{
    public interface TProcessor
    {
		bool Process(TProtocol iprot, TProtocol oprot);
    }
}
