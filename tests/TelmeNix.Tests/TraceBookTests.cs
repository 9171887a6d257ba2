using System;
using System.IO;
using TraceBookOnlinelearning.ServerComms;
using TraceBookOnlinelearning.ServerModels;
using Xunit;

namespace TelmeNix.Tests
{
    public class TraceBookTests
    {
        static GuidanceEntity NewGuidance()
        {
            GuidanceEntity g = new GuidanceEntity { GuidanceID = "g1", GuidanceNum = 2 };
            g.Tutor.TutorNum = 3;
            g.Tutor.TutorName = "Wang";
            g.Humans.Add(new HumanEntity { HumanID = "Stu-A", HumanName = "Li" });
            g.Humans.Add(new HumanEntity { HumanID = "stu-b", HumanName = "Zhao" });
            return g;
        }

        [Fact]
        public void SerializedGuidanceReadsBackWithItsValues()
        {
            GuidanceEntity g = NewGuidance();
            // A nested flag is set so the round trip covers values below the top level.
            g.Humans[1].HumanStatus.IsAllowLogon = true;
            GuidanceEntity back = SerializeHelper.GetDeserializeObject<GuidanceEntity>(SerializeHelper.GetSerializeBytes(g));
            Assert.Equal("g1", back.GuidanceID);
            Assert.Equal("Wang", back.Tutor.TutorName);
            Assert.Equal(new[] { "Li", "Zhao" }, back.Humans.ConvertAll(h => h.HumanName));
            Assert.True(back.Humans[1].HumanStatus.IsAllowLogon);
        }

        [Fact]
        public void BytesAreSavedToANewFolderAndReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string file = Path.Combine(dir, "sub", "data.bin");
            // The "sub" folder does not exist yet, so saving must create it.
            Assert.True(SerializeHelper.SaveBytesToFile(file, new byte[] { 1, 2, 3 }));
            Assert.Equal(new byte[] { 1, 2, 3 }, SerializeHelper.ReadBytesForFile(file));

            string other = Path.Combine(dir, "none", "x.bin");
            // Null or empty data is refused without creating the file.
            Assert.False(SerializeHelper.SaveBytesToFile(other, null));
            Assert.False(SerializeHelper.SaveBytesToFile(other, new byte[0]));
            Assert.False(File.Exists(other));
            Assert.Null(SerializeHelper.ReadBytesForFile(other));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ResetGuidanceNumGivesPortsAndNumbers()
        {
            GuidanceEntity g = NewGuidance();
            // Renumbering to 5 gives, per the asserts, tutor ports 50006/50007 and second human
            // (HumanNum 2) ports 50004/50005, so the second human sits just below the tutor.
            Assert.True(g.ResetGuidanceNum(5));
            Assert.Equal(50006u, g.Tutor.TutorVideoPort);
            Assert.Equal(50007u, g.Tutor.TutorAudioPort);
            Assert.Equal(2, g.Humans[1].HumanNum);
            Assert.Equal(50004u, g.Humans[1].HumanVideoPort);
            Assert.Equal(50005u, g.Humans[1].HumanAudioPort);

            // Both 0 and 7 are rejected, and a rejected call must leave the number and ports from
            // the last good call untouched.
            foreach (int bad in new[] { 0, 7 })
            {
                Assert.False(g.ResetGuidanceNum(bad));
                Assert.Equal(5, g.GuidanceNum);
                Assert.Equal(50006u, g.Tutor.TutorVideoPort);
            }
        }

        [Fact]
        public void HumanIsFoundWhateverTheCase()
        {
            GuidanceEntity g = NewGuidance();
            // Lookup ignores case: "STU-a" matches "Stu-A".
            Assert.Equal("Li", g.GetHumanEntityByID("STU-a").HumanName);
            Assert.Null(g.GetHumanEntityByID("nobody"));
        }
    }
}
