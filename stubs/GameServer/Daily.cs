// Stand-in for the game server's daily sign-in (Sign.json): the days signed this round, today's sign and its reward.
using System;
using System.Linq;
using static Assets.Scripts.Game.Message.MessageType;

namespace GameServer
{
    public partial class Role
    {
        /// <summary>Days signed of the normal sign-in round, and the day of the last sign.</summary>
        public int SignedDays;
        public DateTime SignedOn;
    }

    public partial class Session
    {
        const int SignNormal = 1;

        /// <summary>The days of a sign type in Sign.json (SignTmpls).</summary>
        int SignDays(int type) => state.Table("Sign").GetProperty("SignTmpls").EnumerateObject().Count(p => p.Value.GetProperty("SignType").GetInt32() == type);

        /// <summary>A sign record: days picked, today's day (one more than picked until today is signed), type, charged today.</summary>
        Out SignRecord(Out o)
        {
            bool signedToday = role.SignedOn == DateTime.UtcNow.Date;
            int today = Math.Min(SignDays(SignNormal), signedToday ? role.SignedDays : role.SignedDays + 1);
            return o.Byte(role.SignedDays).Byte(today).Byte(SignNormal).Bool(false).Str("");
        }

        [On(CG_REQUEST_SIGN_INFO)]
        void SignInfo(In r)
        {
            // No luxury (charged) sign: nothing is charged here; the round's next check is tomorrow.
            long tomorrow = new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeMilliseconds();
            Send(GC_SIGN_INFO, SignRecord(new Out().Bool(false).Short(1)).Long(tomorrow).Str(""));
        }

        /// <summary>Signs today: the day's RewardId given (its first reward twice for a VipDouble day at the VIP level);
        /// refused when today is signed, the round is over, or for the luxury sign that needs a charge.</summary>
        [On(CG_SIGN)]
        void Sign(In r)
        {
            int type = r.Byte();
            string error = type != SignNormal ? "Charge today to sign the luxury sign-in."
                : role.SignedOn == DateTime.UtcNow.Date ? "You have signed in today."
                : role.SignedDays >= SignDays(SignNormal) ? "This sign-in round is over." : null;
            if (error != null)
            {
                Refuse(error);
                return;
            }
            int day = role.SignedDays + 1;
            var row = state.Table("Sign").GetProperty("SignTmpls").EnumerateObject().Select(p => p.Value)
                .First(v => v.GetProperty("SignType").GetInt32() == type && v.GetProperty("SignIndex").GetInt32() == day);
            int rewardId = row.GetProperty("RewardId").GetInt32();
            GiveReward(rewardId);
            if (row.GetProperty("VipDouble").GetBoolean() && Prop(418) >= row.GetProperty("VipLevel").GetInt32()) GiveReward(rewardId, 0);
            role.SignedDays = day;
            role.SignedOn = DateTime.UtcNow.Date;
            Send(GC_SIGN_RESULT, SignRecord(new Out()).Str(""));
        }
    }
}
