/*
 * Side panel that collects shared data entries in a grid and accepts drops from the main view.
 * Init hands this panel to MainView as its drag-drop listener and binds the grid adapter to
 * listStuDataRefresh. A drop of an existing file inside the panel copies it into
 * MainView.ShareDataPath under a new name, adds an entry for the current student through OnShare,
 * and puts the copied path on the clipboard. OnShare appends each entry to two lists and refreshes
 * the grid.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System;
using System.IO;
using TelmeNix.UI;
using TelmeNix.UI.Adapter;
using Java.Lang;
using Java.IO;
using AdapterView = Android.Widget.AdapterView;
using Android.Net;
using Android.Content.PM;
using Android.Graphics;
using Environment = Android.OS.Environment;
using File = Java.IO.File;
using TelmeNix.Utils;
using TelmeNix.UI.Entity;

namespace TelmeNix.UI
{
	/// <summary>
	/// 小组共享对象
	/// </summary>
        public class GroupShareDataView : GuideLayout, MainView.IGroupShareDragDropListenter
	{
        private MyGridView list_view_student_data;
        public List<StudentInfo> newList;
        private StuShareDataAdapter stuShareDataAdapter;
        private StuHeadImgAdapter headAdapter;
        /// <summary>
        /// Every drop is credited to this student, and its Groupid and StudentID prefix the copied
        /// file's name.
        /// </summary>
        public StudentInfo currentStudent = new StudentInfo() { StudentID = "000000", StudentName = "示例", GroupName = "000" ,Groupid ="000" };
        /// <summary>
        /// Each shared entry goes into both this public list and listStuDataRefresh, which is the
        /// list the grid adapter shows.
        /// </summary>
        public List<StuShareData> listStuData = new List<StuShareData>();
        private List<StuShareData> listStuDataRefresh = new List<StuShareData>();
        private string allStudentDataKey = "allStuId";
        private string current_student_id = "";
        public GroupShareDataView(Context context, IAttributeSet attrs)
            : base(context, attrs, 0)
        {
        }
        public GroupShareDataView(Context context)
            : base(context, null, 0)
        {

        }

        public GroupShareDataView(Context context, IAttributeSet attrs,
            int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        public string ss { get; set; }


        public override void InitWMAddView(Context context)
        {
            // The layout is inflated into this view itself, and its ll_baoliu part starts hidden.
            addView = LayoutInflater.From(context).Inflate(Resource.Layout.activity_group_share_data, this);
            mainView = addView.FindViewById(Resource.Id.ll_baoliu);
            mainView.Visibility = ViewStates.Gone;
            // Init needs the inflated layout to find the grid by id, so it must follow the
            // inflate.
            Init();
            AddListener();
        }

        public void SetOnStopDragListenter(DragGridView.StopDragListenter stopDragListenter)
        {
            list_view_student_data.SetOnStopDragListenter(stopDragListenter);
        }

        public void NotifyIntent()
        {

        }

        private void Init()
        {
            MainActivity.Instance.MainView.SetOnStopDragListenter(this);
            newList = new List<StudentInfo>();
            list_view_student_data = (MyGridView)this.FindViewById(Resource.Id.gridStuShareData);
            stuShareDataAdapter = new StuShareDataAdapter(Context, listStuDataRefresh);
            list_view_student_data.Adapter = stuShareDataAdapter;
        }

        /// <summary>
        /// 屏幕分享着共享采集数据.
        /// </summary>
        /// <param name="id">学生ID</param>
        /// <param name="name">学生名称</param>
        /// <param name="guid">guid</param>
        /// <param name="share">使用该字段「图片svg格式或者xml」-采集数据。</param>
        /// <param name="uri">不支持svg格式时，自定义格式或者采集原始图片file:///格式字符串</param>
        public void OnShare(string id, string name, string guid, string share = "", string uri = "")
        {
            int position = 0;
            // Name must not be null, since its Length is read; an empty name becomes "Unknown".
            if (name.Length == 0)
                name = "Unknown";
            StuShareData data = null;
            // With no share text, the entry carries only the uri. With share text, it carries that
            // text and the guid, and the uri is dropped.
            if (string.IsNullOrEmpty(share))
            {
                data = new StuShareData(id, name, "", "", uri);
            }
            else
            {
                data = new StuShareData(id, name, "", share, "");
                data.GUID = guid;
            }
            listStuData.Add(data);
            listStuDataRefresh.Add(data);
            // The adapter holds listStuDataRefresh, so this refresh shows the new entry;
            // OnSelectStudent only refreshes it again.
            stuShareDataAdapter.NotifyDataSetChanged();
            OnSelectStudent(position);
        }
        /// <summary>
        /// 选择学生
        /// </summary>
        /// <param name="position">position</param>
        private void OnSelectStudent(int position)
        {
            stuShareDataAdapter.NotifyDataSetChanged();
        }
        /// <summary>
        /// 选择学生
        /// </summary>
        private void student_list_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            OnSelectStudent(e.Position);
        }

        /// <summary>
        /// 共享拖拽处理
        /// </summary>
        /// <param name="x">变量X</param>
        /// <param name="y">变量Y</param>
        /// <param name="strShare">数据XML</param>
        public void OnGroupShareDragDrop(int x, int y, string strShare)
        {
            // strShare is treated as a file path, and a path with no file behind it is ignored.
            if (!System.IO.File.Exists(strShare))
                return;
            int[] pos = new int[2];
            Rect rect = new Rect();
            // The hit area starts at the grid's screen location and takes this panel's width and
            // height. For example, grid at (1500, 80) with a 400 by 900 panel accepts x 1500 to
            // 1899 and y 80 to 979.
            this.list_view_student_data.GetLocationOnScreen(pos);
            rect.Left = pos[0];
            rect.Top = pos[1];
            rect.Right = pos[0] + Width;
            rect.Bottom = pos[1] + Height;
            if (rect.Contains(x, y))
            {
                try
                {
                    // "N" formats the guid as 32 hex digits with no hyphens, so the name is e.g.
                    // 000_000000_ followed by those digits and .xml.
                    var guid = System.Guid.NewGuid().ToString("N");
                    if (!Directory.Exists(TelmeNix.MainView.ShareDataPath))
                        Directory.CreateDirectory(TelmeNix.MainView.ShareDataPath);
                    var newFilePath = TelmeNix.MainView.ShareDataPath + File.Separator + currentStudent.Groupid + "_" + currentStudent.StudentID + "_" + guid + ".xml";
                    // If the copy or read fails, the exception is logged below and no entry or
                    // clipboard text is added.
                    System.IO.File.Copy(strShare, newFilePath);

                    //自动选择学生分享.
                    var strShareString = System.IO.File.ReadAllText(strShare);
                    OnShare(currentStudent.StudentID, currentStudent.StudentName, guid, strShareString);
                    MainActivity.Instance.MainView.ClipboardManager.PrimaryClip =Android.Content.ClipData.NewPlainText("TB_Groupshare_Send", newFilePath);
                    LogUtil.Log2File(string.Format("上传文件路径newFilePath==({0})", newFilePath));
                }
                catch (System.Exception ex)
                {
                    LogUtil.Log2File(ex.Message + "\r\n" + ex.StackTrace);
                }
            }
        }

        private void AddListener()
        {
        }
        public override void OpenSetView()
        {
            SendMessageWidth(false);
        }
    }
}
