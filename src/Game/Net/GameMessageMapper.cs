/*
 * Process-wide registry that maps message ids to the GameMessage handling them. It also maps ids
 * to the names of the MessageType fields, found by reflection, for trace logs.
 * GameMessage.Register fills the first map, and GameConnection reads both when routing and logging
 * received messages.
 */
using Assets.Scripts.Core.Base; using Assets.Scripts.Game.Message; using System; using System.Collections; using System.Collections.Generic; using System.Reflection;


namespace Assets.Scripts.Game.Net
{
    public class GameMessageMapper
    {
        private static GameMessageMapper sinstance;

        public static GameMessageMapper Singleton
        {
            get
            {
                if (sinstance == null)
                {
                    sinstance = new GameMessageMapper();
                }
                return sinstance;
            }
        }

        private Dictionary<int, GameMessage> registeredGameMessage = new Dictionary<int, GameMessage>();

        private Dictionary<int, string> CodeToMsgList = new Dictionary<int, string>();

        /// <summary>
        /// Skips the first field GetFields returns and casts each remaining value to int.
        /// Dictionary.Add throws if two fields share a value or if this runs a second time.
        /// </summary>
        public void InitCodeMsgMap()
        {
            FieldInfo[] files = typeof(MessageType).GetFields(BindingFlags.Instance
                                                                | BindingFlags.Static
                                                                | BindingFlags.Public
                                                                | BindingFlags.NonPublic);
            for (int i = 1; i < files.Length; i++)
            {
                CodeToMsgList.Add((int)files[i].GetValue(null), files[i].Name);
            }
        }

        /// <summary>
        /// Returns "NULL" when the id is unknown or the map was never filled.
        /// </summary>
        public string GetRegisterMsgName( int MsgId )
        {
            if (CodeToMsgList.Count > 0 && CodeToMsgList.ContainsKey(MsgId))
                return CodeToMsgList[MsgId];
            else
                return "NULL";
        }

        /// <summary>
        /// The first GameMessage registered for an id is kept, and later ones are ignored.
        /// </summary>
        public void Register( int msgId, GameMessage gameMessage )
        {
            if (!registeredGameMessage.ContainsKey(msgId))
            {
                registeredGameMessage.Add(msgId, gameMessage);
            }
        }
        /// <summary>
        /// Get GameMessage by message id
        /// </summary>
        /// <param name="msgId"></param>
        /// <returns></returns>
        public GameMessage GetGameMessage( int msgId )
        {
            if (registeredGameMessage.ContainsKey(msgId))
            {
                return registeredGameMessage[msgId];
            }
            else
            {
                Console.Write("No msg reg this GameMessage :" + msgId);
                return null;    
            }
           
        }


     
        public void InitAllGameMessage()
        {
            SingletonProvider<MessageController>.Instance.InitAll();
        }
    }
}
