/*
 * Plain data holder for a student's id and name, together with the name and id of the student's
 * group.
 */
namespace TelmeNix.UI.Entity
{
    public class StudentInfo
    {
        public string GroupName { get; set; }
        public string Groupid { get; set; }
        public string StudentID { get; set; }
        public string StudentName { get; set; }
    }
}
