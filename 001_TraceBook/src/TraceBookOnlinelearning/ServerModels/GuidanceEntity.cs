/*
 * Describes one guidance session, with its ID, type, tutor, list of humans and times, and derives
 * each participant's video and audio ports from the session number. ResetGuidanceNum is where
 * those ports get assigned, so it has to run after Humans is filled, and running it again
 * renumbers every human from 1.
 */
namespace TraceBookOnlinelearning.ServerModels
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 指导信息实体
    /// </summary>
    [Serializable]
    public class GuidanceEntity
    {
        /// <summary>
        /// 指导会话编号，在一个指导会话Guid下，通过该编号保证每个人端口唯一，不冲突
        /// </summary>
        public int GuidanceNum { get; set; }

        /// <summary>
        /// 会话ID
        /// </summary>
        public string GuidanceID { get; set; }

        /// <summary>
        /// 课程类型
        /// </summary>
        public GuidanceTypes GuidanceType { get; set; }

        /// <summary>
        /// 导师信息
        /// </summary>
        public TutorEntity Tutor { get; set; }

        /// <summary>
        /// 学生信息
        /// </summary>
        public List<HumanEntity> Humans { get; set; }

        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime PublishTime { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime GuidBeginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime GuidEndTime { get; set; }

        /// <summary>
        /// Init ctor
        /// </summary>
        public GuidanceEntity()
        {
            // Starts with an empty tutor and an empty human list, so GetHumanEntityByID can loop
            // over Humans straight away.
            Tutor = new TutorEntity();
            Humans = new List<HumanEntity>();
            GuidanceType = GuidanceTypes.Default;
        }

        /// <summary>
        /// 通过人员ID获取该人员信息
        /// </summary>
        /// <param name="humanID">人员ID</param>
        /// <returns>人员信息</returns>
        public HumanEntity GetHumanEntityByID(string humanID)
        {
            HumanEntity retValue = null;
            foreach (HumanEntity entity in Humans)
            {
                // Matches case-insensitively by lowering both sides; the first match wins, no
                // match returns null, and a human with a null ID throws here.
                if (entity.HumanID.ToLower() == humanID.ToLower())
                {
                    retValue = entity;
                    break;
                }
            }
            return retValue;
        }

        /// <summary>
        /// 重新设置指导会话编号并根据此会话编号重新分配导师端口和学生端口
        /// </summary>
        /// <param name="guidanceNum">指导会话编号</param>
        /// <returns>false:失败; true:成功</returns>
        public bool ResetGuidanceNum(int guidanceNum)
        {
            // The ports start at guidanceNum * 10000, which must stay a port number (65535 at most).
            if (guidanceNum <= 0 || guidanceNum * 10000 > ushort.MaxValue)
            {
                // So only numbers 1 through 6 pass: 6 gives a base of 60000, while 7 would give
                // 70000; on rejection nothing is changed.
                return false;
            }

            this.GuidanceNum = guidanceNum;

            // Worked example: guidance number 3 and tutor number 0 give video port 30000 and audio
            // port 30001, so each participant owns an even-odd pair.
            this.Tutor.TutorVideoPort = Convert.ToUInt32(this.GuidanceNum * 10000 + this.Tutor.TutorNum * 2);
            this.Tutor.TutorAudioPort = Convert.ToUInt32(this.GuidanceNum * 10000 + this.Tutor.TutorNum * 2 + 1);

            if (this.Humans != null && this.Humans.Count > 0)
            {
                int humanNum = 1;
                foreach (HumanEntity entity in this.Humans)
                {
                    // Humans are renumbered 1, 2, 3 in list order, overwriting any earlier
                    // HumanNum; with guidance number 3 the second human gets ports 30004 and
                    // 30005.
                    entity.HumanNum = humanNum++;
                    entity.HumanVideoPort = Convert.ToUInt32(this.GuidanceNum * 10000 + entity.HumanNum * 2);
                    entity.HumanAudioPort = Convert.ToUInt32(this.GuidanceNum * 10000 + entity.HumanNum * 2 + 1);
                }
            }

            return true;
        }
    }
}
