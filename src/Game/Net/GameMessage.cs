/*
 * Base for message handlers. A subclass overrides RegisterActions, which the constructor calls,
 * and calls Register there to map message ids to callbacks. Register also records the object in
 * GameMessageMapper, so GameConnection can route a received id back to InvokeCallback. A shared
 * static MsgBuffer and a SendPackage pass-through to GameConnection complete it.
 */
using Assets.Scripts.Core.Manager; using System; using System.Collections.Generic; using UnityEngine;
using Logger = Assets.Scripts.Core.Utils.Logger;


namespace Assets.Scripts.Game.Net
{
    public class GameMessage : IGameMessage
    {
        private static GameMessage sinstance;

        public static MsgBuffer MsgBuffer = new MsgBuffer();

        public static GameMessage Singleton
        {
            get
            {
                if (sinstance == null)
                {
                    sinstance = new GameMessage();
                }
                return sinstance;
            }
        }
        /// <summary>
        /// RegisterActions is virtual and called from this constructor, so a subclass override runs
        /// before the subclass constructor body. RegisteredAction is already created because field
        /// initializers run first.
        /// </summary>
        public GameMessage()
        {
            this.RegisterActions();
        }

        public virtual void RegisterActions()
        {

        }

        public Dictionary<int, Action<MsgBuffer>> RegisteredAction = new Dictionary<int, Action<MsgBuffer>>();

        /// <summary>
        /// Register Process
        /// </summary>
        /// <param name="msgId"></param>
        /// <param name="callback"></param>
        public void Register( int msgId, Action<MsgBuffer> callback )
        {
            if (!RegisteredAction.ContainsKey(msgId))
            {
                RegisteredAction.Add(msgId, callback);
            }
            GameMessageMapper.Singleton.Register(msgId, this);
        }
        /// <summary>
        /// Call message processing function
        /// </summary>
        /// <param name="msgId"></param>
        /// <param name="msgBody"></param>
    
        public void InvokeCallback(int msgId, MsgBuffer msgBody)
        {
            if (RegisteredAction.ContainsKey(msgId))
            {
                Action<MsgBuffer> code = RegisteredAction[msgId];
                try
                {

                    code.Invoke(msgBody);
                }
                catch (Exception e)
                {
                    Debug.Log("Read Message Error:" + msgId + ":" + e.Message);
                }
            }
            else
            {
                Logger.Log(" Callback Invoked not found");
            }
        }

        /// <summary>
        /// Replaces the shared static buffer with a fresh empty one.
        /// </summary>
        public static void ResetBuffer()
        {
            MsgBuffer = new MsgBuffer();
        }

        public static void SendPackage(short msgId, MsgBuffer msgBody)
        {
            GameConnection.SendPackage(msgId, msgBody);

        }

    }

}
