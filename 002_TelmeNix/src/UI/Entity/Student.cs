/*
 * Holds one student for display: an id, a name, an icon bitmap and an int selecting value. Each
 * can be read and written through a get/set pair. The constructor takes all four, and nothing is
 * checked or derived.
 */
using Android.Graphics;

namespace TelmeNix.UI.Entity
{
    public class Student : Java.Lang.Object
    {
        private string StudentId;
        private string StudentName;
        private Bitmap StudentIcon;
        /// <summary>
        /// This keeps whatever int the caller passes. The class gives its values no meaning.
        /// </summary>
        private int selecting;

        public int getSelecting()
        {
            return selecting;
        }

        public void setSelecting(int selecting)
        {
            this.selecting = selecting;
        }

        public string getStudentId()
        {
            return StudentId;
        }

        public void setStudentId(string studentId)
        {
            StudentId = studentId;
        }

        public string getStudentName()
        {
            return StudentName;
        }

        public void setStudentName(string studentName)
        {
            StudentName = studentName;
        }

        public Bitmap getStudentIcon()
        {
            return StudentIcon;
        }

        public void setStudentIcon(Bitmap icon)
        {
            StudentIcon = icon;
        }

        public Student(string studentId, string studentName, Bitmap icon, int selecting)
        {
            this.StudentId = studentId;
            this.StudentName = studentName;
            this.StudentIcon = icon;
            this.selecting = selecting;
        }
    }
}
