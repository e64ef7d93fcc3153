/*
 * Data model for a role template option: byte id, hair image and byte sex.
 */
using Assets.Scripts.Game;
using Assets.Scripts.Game.Net;
namespace Assets.Scripts.Game.Message.Data
{
    public class InitRoleTemplateData : Model
    {
        public byte id;
        public int hairImg;
        public byte sex;
        public string extraInfo;
    }
}
