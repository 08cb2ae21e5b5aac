using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace CommonLib
{
    public class MutexEx
    {
        public delegate void CallHandler(string str);
        public event CallHandler eventCall;

        private System.Threading.Mutex _mutex;
        private string _processName;

        private void Call(string str)
        {
            // Throws if no handler is attached.
            eventCall(str);
        }

        public MutexEx(string ProcessName)
        {
            // Backslashes and slashes are replaced, so the name stays a plain name when used as both
            // the mutex and the IPC port name.
            _processName = ProcessName.Replace("\\", "-").Replace("/", "-");
        }

        public bool RegestMutex()
        {
            bool IsCreated = true;
            _mutex = new System.Threading.Mutex(false, _processName);
            // A zero timeout means the call never waits. False is returned when another process
            // already holds the mutex, which marks this one as a second instance.
            if (!_mutex.WaitOne(0, false))
            {
                IsCreated = false;
            }
            return IsCreated;
        }

        public void ReleaseMutex()
        {
            if (_mutex != null)
            {
                try
                {
                    // Throws if this thread does not own the mutex; that exception is swallowed,
                    // so calling this always is harmless.
                    _mutex.ReleaseMutex();
                }
                catch
                {

                }
            }
        }

        // プロセス間通信を使用するための処理
        // リモートオブジェクトの公開


        public void RegestEvent()
        {
            // Only the first instance should call this; a second server on the same port name
            // would fail.
            IpcServerChannel channel = new IpcServerChannel(_processName);
            // Security is asked only of a channel that supports it (Mono's IPC channels do not);
            // the cast to object keeps the test at run time.
            ChannelServices.RegisterChannel(channel, (object)channel is ISecurableChannel);

            RemoteMessage remoteMessage = new RemoteMessage();
            remoteMessage.eventCall += new RemoteMessage.CallHandler(msg_eventCall);

            RemotingServices.Marshal(remoteMessage, "message", typeof(RemoteMessage));
        }

        public void SendMessage(string Message)
        {
            IpcClientChannel channel = new IpcClientChannel();
            // Registering a channel a second time in one process throws, so this is meant to be
            // called once per process.
            ChannelServices.RegisterChannel(channel, (object)channel is ISecurableChannel);

            RemoteMessage remoteMessage =
            (RemoteMessage)Activator.GetObject(
            typeof(RemoteMessage), "ipc://" + _processName + "/message");

            remoteMessage.Call(Message);
        }

        private void msg_eventCall(string str)
        {
            Call(str);
        }

        public class RemoteMessage : MarshalByRefObject
        {
            public delegate void CallHandler(string str);
            public event CallHandler eventCall;
            public void Call(string str)
            {
                eventCall(str);
            }

            /// <summary>
            /// No lease: the published object lives as long as the first instance runs.
            /// </summary>
            public override object InitializeLifetimeService()
            {
                return null;
            }
        }
    }
}
