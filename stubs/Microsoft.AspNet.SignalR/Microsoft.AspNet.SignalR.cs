// Stand-in for the Microsoft.AspNet.SignalR assembly: only the members this site calls (hubs, hub contexts, the connection list, MapSignalR); there is no browser transport, so no connection is ever open and calls to a client are kept in a queue per connection id instead of sent.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hosting;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.AspNet.SignalR.Infrastructure;
using Microsoft.AspNet.SignalR.Transports;

namespace Microsoft.AspNet.SignalR
{
    public interface IHub : IDisposable
    {
        HubCallerContext Context { get; set; }
    }

    /// <summary>Base of a hub: the calling connection and the clients it can call.</summary>
    public abstract class Hub : IHub
    {
        public HubCallerContext Context { get; set; }
        public IHubConnectionContext<dynamic> Clients { get; set; } = new HubConnectionContext();

        public virtual Task OnConnected() { return Task.FromResult(0); }
        public virtual Task OnReconnected() { return Task.FromResult(0); }
        public virtual Task OnDisconnected(bool stopCalled) { return Task.FromResult(0); }
        public void Dispose() { }
    }

    public class HubCallerContext
    {
        public HubCallerContext(string connectionId) { ConnectionId = connectionId; }
        public string ConnectionId { get; private set; }
    }

    public interface IHubContext
    {
        IHubConnectionContext<dynamic> Clients { get; }
    }

    public interface IDependencyResolver
    {
        object GetService(Type serviceType);
    }

    public static class DependencyResolverExtensions
    {
        public static T Resolve<T>(this IDependencyResolver resolver) { return (T)resolver.GetService(typeof(T)); }
    }

    /// <summary>Hands out the one connection manager and transport heartbeat.</summary>
    public class DefaultDependencyResolver : IDependencyResolver
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>
        {
            { typeof(IConnectionManager), new ConnectionManager() },
            { typeof(ITransportHeartbeat), new TransportHeartbeat() },
        };

        public object GetService(Type serviceType)
        {
            object service;
            return services.TryGetValue(serviceType, out service) ? service : null;
        }
    }

    public static class GlobalHost
    {
        public static IDependencyResolver DependencyResolver { get; set; } = new DefaultDependencyResolver();
        public static IConnectionManager ConnectionManager { get { return DependencyResolver.Resolve<IConnectionManager>(); } }
    }
}

namespace Microsoft.AspNet.SignalR.Infrastructure
{
    public interface IConnectionManager
    {
        IHubContext GetHubContext<T>() where T : IHub;
    }

    public class ConnectionManager : IConnectionManager
    {
        class HubContext : IHubContext
        {
            public IHubConnectionContext<dynamic> Clients { get; } = new HubConnectionContext();
        }

        public IHubContext GetHubContext<T>() where T : IHub { return new HubContext(); }
    }
}

namespace Microsoft.AspNet.SignalR.Hubs
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HubNameAttribute : Attribute
    {
        public HubNameAttribute(string hubName) { HubName = hubName; }
        public string HubName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class HubMethodNameAttribute : Attribute
    {
        public HubMethodNameAttribute(string methodName) { MethodName = methodName; }
        public string MethodName { get; private set; }
    }

    public interface IHubConnectionContext<T>
    {
        T Client(string connectionId);
    }

    /// <summary>Client(id) gives a proxy whose method calls are queued for that connection.</summary>
    public class HubConnectionContext : IHubConnectionContext<object>
    {
        public dynamic Client(string connectionId) { return new ClientProxy(connectionId); }
    }

    public class ClientProxy : DynamicObject
    {
        readonly string connectionId;
        public ClientProxy(string connectionId) { this.connectionId = connectionId; }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            ClientMessages.Add(connectionId, new ClientMessage(binder.Name, args));
            result = Task.FromResult(0);
            return true;
        }
    }
}

namespace Microsoft.AspNet.SignalR.Hosting
{
    public class ClientMessage
    {
        public ClientMessage(string method, object[] args) { Method = method; Args = args; }
        public string Method { get; private set; }
        public object[] Args { get; private set; }
    }

    /// <summary>The calls made to each connection, newest last, at most Limit kept per connection.</summary>
    public static class ClientMessages
    {
        public const int Limit = 100;
        static readonly ConcurrentDictionary<string, ConcurrentQueue<ClientMessage>> queues = new ConcurrentDictionary<string, ConcurrentQueue<ClientMessage>>();

        internal static void Add(string connectionId, ClientMessage message)
        {
            var queue = queues.GetOrAdd(connectionId ?? "", _ => new ConcurrentQueue<ClientMessage>());
            queue.Enqueue(message);
            ClientMessage dropped;
            while (queue.Count > Limit) queue.TryDequeue(out dropped);
        }

        /// <summary>Removes and returns the calls kept for a connection.</summary>
        public static List<ClientMessage> Take(string connectionId)
        {
            var taken = new List<ClientMessage>();
            ConcurrentQueue<ClientMessage> queue;
            ClientMessage m;
            if (queues.TryGetValue(connectionId ?? "", out queue))
                while (queue.TryDequeue(out m)) taken.Add(m);
            return taken;
        }
    }
}

namespace Microsoft.AspNet.SignalR.Transports
{
    public interface ITrackingConnection
    {
        string ConnectionId { get; }
        bool IsAlive { get; }
    }

    public interface ITransportHeartbeat
    {
        IList<ITrackingConnection> GetConnections();
    }

    /// <summary>The open connections: none, as there is no transport.</summary>
    public class TransportHeartbeat : ITransportHeartbeat
    {
        public IList<ITrackingConnection> GetConnections() { return new List<ITrackingConnection>(); }
    }
}

namespace Owin
{
    public static class OwinExtensions
    {
        /// <summary>Marks the hubs as mapped at "/signalr"; no transport serves that path here.</summary>
        public static IAppBuilder MapSignalR(this IAppBuilder app)
        {
            app.Properties["signalr.path"] = "/signalr";
            return app;
        }
    }
}
