using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Opens a session channel to the application server that publishes contract T at
    /// net.tcp://{host}:{port}/{name of T}.
    /// </summary>
    public class ServiceWrapper<T>
    {
        /// <summary>
        /// host is the server's host name and port its TCP port. The channel connects at once.
        /// </summary>
        public ServiceWrapper(string host, string port)
        {
            var address = new EndpointAddress(String.Format("net.tcp://{0}:{1}/{2}", host, port, typeof(T).Name));
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), address);
            KnownTypesSerializerBehavior.Apply(factory.Endpoint.Contract);
            Channel = factory.CreateChannel();
        }

        /// <summary>
        /// The channel through which every call of contract T is made.
        /// </summary>
        public T Channel { get; private set; }
    }
}
