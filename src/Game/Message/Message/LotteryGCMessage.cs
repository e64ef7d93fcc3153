/*
 * Decodes the server's lottery messages into plain values for Handler.LotteryHandler.
 * RegisterActions pairs seven MessageID values with the parse methods of the same name. Each
 * parser takes its fields from data.Body one after another, with no offsets, so the order and
 * width of the reads are the message layout. Each parser reads a trailing extraInfo string last,
 * then makes one call to the LotteryHandler method of the same name, passing the values in the
 * order they were read.
 */
using Assets.Scripts.Game.Net;

namespace Assets.Scripts.Game.Message.Message
{
    public class LotteryGCMessage : GameMessage
    {
        public LotteryGCMessage() : base() {}
        /// <summary>
        /// Every pairing uses the same name for the MessageID and the parser. A new lottery message
        /// needs its parser listed here alongside the others.
        /// </summary>
        public override void RegisterActions()
        {
            Register((int)MessageID.GC_LOTTERY, GC_LOTTERY);
            Register((int)MessageID.GC_LOTTERY_UPDATE_FREE_TIME, GC_LOTTERY_UPDATE_FREE_TIME);
            Register((int)MessageID.GC_LOTTERY_UPDATE_5STAR_TIMES, GC_LOTTERY_UPDATE_5STAR_TIMES);
            Register((int)MessageID.GC_LOTTERY_CHOOSE_RESULT, GC_LOTTERY_CHOOSE_RESULT);
            Register((int)MessageID.GC_LOTTERY_COUNTRY_TIMES, GC_LOTTERY_COUNTRY_TIMES);
            Register((int)MessageID.GC_LOTTERY_FREE_TIMES, GC_LOTTERY_FREE_TIMES);
            Register((int)MessageID.GC_LOTTERY_LUCKY_BUY_SUCC, GC_LOTTERY_LUCKY_BUY_SUCC);
        }

        /// <summary>
        /// Up to the final string the body has a fixed shape of four longs and five ints; only the
        /// trailing UTF string varies in length.
        /// </summary>
        public void GC_LOTTERY(MsgBuffer data)
        {
            // Mixed widths matter: a long, an int, three longs, then four ints, so swapping a
            // ReadLong for ReadInt misaligns everything after it.
            var zhanjiangFreeTime = data.Body.ReadLong();
            var zhanjiangFreeLotteryTimes = data.Body.ReadInt();
            var mingjiangFreeTime = data.Body.ReadLong();
            var shenjiangFreeTime = data.Body.ReadLong();
            var countryRestTime = data.Body.ReadLong();
            var countryLotteryRestTimes = data.Body.ReadInt();
            var country = data.Body.ReadInt();
            var get5StarHeroRestTimes = data.Body.ReadInt();
            var countryLotteryFreeTimes = data.Body.ReadInt();
            // extraInfo closes the body, so a field added to this message must be read in its
            // place among the reads above it.
            var extraInfo = data.Body.ReadUTF();
            // Ten values go to the handler in exactly the order they were read.
            Handler.LotteryHandler.GC_LOTTERY(zhanjiangFreeTime, zhanjiangFreeLotteryTimes, mingjiangFreeTime, shenjiangFreeTime, countryRestTime, countryLotteryRestTimes, country, get5StarHeroRestTimes, countryLotteryFreeTimes, extraInfo);
        }

        /// <summary>
        /// An int id followed by a long freeTime. The widths differ, so swapping the two reads
        /// would shift where extraInfo starts.
        /// </summary>
        public void GC_LOTTERY_UPDATE_FREE_TIME(MsgBuffer data)
        {
            var id = data.Body.ReadInt();
            var freeTime = data.Body.ReadLong();
            var extraInfo = data.Body.ReadUTF();
            Handler.LotteryHandler.GC_LOTTERY_UPDATE_FREE_TIME(id, freeTime, extraInfo);
        }

        public void GC_LOTTERY_UPDATE_5STAR_TIMES(MsgBuffer data)
        {
            var get5StarHeroRestTimes = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.LotteryHandler.GC_LOTTERY_UPDATE_5STAR_TIMES(get5StarHeroRestTimes, extraInfo);
        }

        /// <summary>
        /// Two length-prefixed int lists come back to back, and the second count is read only once
        /// the first list is fully consumed. Example: counts 2 and 0 with ids 11, 12 give
        /// fiveStarCardIds [11, 12] and an empty shadowCardTemplateIds, followed by id and
        /// extraInfo.
        /// </summary>
        public void GC_LOTTERY_CHOOSE_RESULT(MsgBuffer data)
        {
            // Both loops reuse i and j; each new count overwrites j before its loop starts.
            var i = 0; var j = 0;
            var fiveStarCardIds= new System.Collections.Generic.List<int>();
            j = data.Body.ReadShort();
            // A count of zero or below skips the loop and leaves the list empty.
            for (i = 0; i < j; i++) {
                fiveStarCardIds.Add(data.Body.ReadInt());
            }
            var shadowCardTemplateIds= new System.Collections.Generic.List<int>();
            j = data.Body.ReadShort();
            for (i = 0; i < j; i++) {
                shadowCardTemplateIds.Add(data.Body.ReadInt());
            }
            var id = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.LotteryHandler.GC_LOTTERY_CHOOSE_RESULT(fiveStarCardIds, shadowCardTemplateIds, id, extraInfo);
        }

        public void GC_LOTTERY_COUNTRY_TIMES(MsgBuffer data)
        {
            var countryLotteryTimes = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.LotteryHandler.GC_LOTTERY_COUNTRY_TIMES(countryLotteryTimes, extraInfo);
        }

        public void GC_LOTTERY_FREE_TIMES(MsgBuffer data)
        {
            var id = data.Body.ReadInt();
            // hasLotteryFreeTimes is read and passed on as an int, not a boolean.
            var hasLotteryFreeTimes = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.LotteryHandler.GC_LOTTERY_FREE_TIMES(id, hasLotteryFreeTimes, extraInfo);
        }

        public void GC_LOTTERY_LUCKY_BUY_SUCC(MsgBuffer data)
        {
            var id = data.Body.ReadInt();
            var index = data.Body.ReadInt();
            var extraInfo = data.Body.ReadUTF();
            Handler.LotteryHandler.GC_LOTTERY_LUCKY_BUY_SUCC(id, index, extraInfo);
        }
    }
}
