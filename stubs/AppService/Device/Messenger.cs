// Stand-in for the outside messenger library (namespace Messenger, in assembly AppService): hands on to the MvvmLight messenger; a message
// registered for by its type (Register<MessageBase>(recipient, type, action)) is sent with its type as token.
using System;

namespace Messenger
{
    public class MessageBase
    {
    }

    public class Messenger
    {
        private static readonly Messenger instance = new Messenger();
        private readonly GalaSoft.MvvmLight.Messaging.IMessenger inner = GalaSoft.MvvmLight.Messaging.Messenger.Default;

        // The actions are kept alive (keepTargetAlive): callers register lambdas and unregister by recipient.

        public static Messenger Default
        {
            get { return instance; }
        }

        public void Register<T>(object recipient, Action<T> action)
        {
            inner.Register(recipient, action, true);
        }

        /// <summary>The action receives the messages of the given type only.</summary>
        public void Register<T>(object recipient, Type messageType, Action<T> action)
        {
            inner.Register(recipient, messageType, true, action, true);
        }

        public void Unregister<T>(object recipient, Action<T> action)
        {
            inner.Unregister(recipient, action);
        }

        public void Unregister<T>(object recipient, Type messageType)
        {
            inner.Unregister<T>(recipient, messageType);
        }

        /// <summary>Reaches those registered for T and, for a MessageBase, those registered for its type.</summary>
        public void Send<T>(T message)
        {
            inner.Send(message);
            if (message is MessageBase)
            {
                inner.Send<MessageBase>(message as MessageBase, message.GetType());
            }
        }
    }
}
