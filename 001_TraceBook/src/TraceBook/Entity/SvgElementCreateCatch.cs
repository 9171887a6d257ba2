/*
 * Holds the data records passed around while drawing and syncing a whiteboard. A shape is buffered
 * as one ElementCreate start point, a list of ElementStretchInit end points as it is dragged, and
 * a closing Parameter; a freehand stroke is buffered the same way as begin, process and end
 * SvgPoint values. Both buffers are reused: Init empties them and Add appends to the middle list,
 * creating it on first use. The remaining classes pack element data per page, lists of GUIDs and
 * icon bytes keyed by MD5.
 */
namespace TraceBook.Entity
{
    using System;
    using System.Collections.Generic;

    #region SvgElementCreateCatch

    /// <summary>
    /// 元素创建
    /// </summary>
    [Serializable]
    public class ElementCreate
    {
        /// <summary>
        /// 元素GUID
        /// </summary>
        public string EleGUID = string.Empty;

        /// <summary>
        /// 起始X坐标
        /// </summary>
        public int PtStartX = -1;

        /// <summary>
        /// 起始Y坐标
        /// </summary>
        public int PtStartY = -1;

        /// <summary>
        /// 类型
        /// </summary>
        public int ShapeType = -1;

        /// <summary>
        /// Every field is assigned here, so the -1 and empty-string initializers are always
        /// replaced by whatever the caller passes.
        /// </summary>
        public ElementCreate(string guidstring, int ptStartX, int ptStartY, int shapetype)
        {
            this.EleGUID = guidstring;
            this.PtStartX = ptStartX;
            this.PtStartY = ptStartY;
            this.ShapeType = shapetype;
        }
    }

    /// <summary>
    /// 绘制中初始状态画出图元
    /// </summary>
    [Serializable]
    public class ElementStretchInit
    {
        /// <summary>
        /// 元素GUID
        /// </summary>
        public string EleGUID = string.Empty;

        /// <summary>
        /// 结束X坐标
        /// </summary>
        public int PtEndX = -1;

        /// <summary>
        /// 结束Y坐标
        /// </summary>
        public int PtEndY = -1;

        /// <summary>
        /// Each instance is one intermediate end point of a shape being stretched, tied to its
        /// element by GUID.
        /// </summary>
        public ElementStretchInit(string guidstring, int ptEndX, int ptEndY)
        {
            this.EleGUID = guidstring;
            this.PtEndX = ptEndX;
            this.PtEndY = ptEndY;
        }
    }

    /// <summary>
    /// 图元创建
    /// </summary>
    [Serializable]
    public class SvgElementCreateCatch
    {
        /// <summary>
        /// 创建
        /// </summary>
        public ElementCreate EleInfo;

        /// <summary>
        /// 处理过程
        /// </summary>
        public List<ElementStretchInit> EleProcess;

        /// <summary>
        /// 完成
        /// </summary>
        public Parameter EleOperEnd;

        /// <summary>
        /// Resets the buffer for the next shape; the list is cleared in place rather than replaced,
        /// so anything holding EleProcess sees it empty, and the null check lets Init run before
        /// any Add.
        /// </summary>
        public void Init()
        {
            this.EleInfo = null;
            if (this.EleProcess != null)
            {
                this.EleProcess.Clear();
            }
            this.EleOperEnd = null;
        }

        /// <summary>
        /// Creates the list lazily, so EleProcess stays null until the first point arrives; after
        /// Init it stays allocated but empty.
        /// </summary>
        public void Add(string guidstring, int ptEndX, int ptEndY)
        {
            if (this.EleProcess == null)
            {
                this.EleProcess = new List<ElementStretchInit>();
            }
            this.EleProcess.Add(new ElementStretchInit(guidstring, ptEndX, ptEndY));
        }
    }

    #endregion

    #region SvgFreeWriteCatch

    /// <summary>
    /// Buffers one freehand stroke as a start point, intermediate points and an end point.
    /// </summary>
    [Serializable]
    public class SvgFreeWriteCatch
    {
        public SvgPoint PtBegin;

        public List<SvgPoint> PtProcess;

        public SvgPoint PtEnd;

        /// <summary>
        /// Same reset pattern as the shape buffer: begin and end become null and the point list is
        /// emptied in place.
        /// </summary>
        public void Init()
        {
            this.PtBegin = null;
            if (this.PtProcess != null)
            {
                this.PtProcess.Clear();
            }
            this.PtEnd = null;
        }

        /// <summary>
        /// Example: after Init, Add(3,4) then Add(5,6) leaves PtProcess with two points in call
        /// order, while PtBegin and PtEnd remain null until set.
        /// </summary>
        public void Add(int x, int y)
        {
            if (this.PtProcess == null)
            {
                this.PtProcess = new List<SvgPoint>();
            }
            this.PtProcess.Add(new SvgPoint(x, y));
        }
    }

    /// <summary>
    /// A plain integer coordinate pair.
    /// </summary>
    [Serializable]
    public class SvgPoint
    {
        /// <summary>
        /// x坐标
        /// </summary>
        public int X;

        /// <summary>
        /// y坐标
        /// </summary>
        public int Y;

        public SvgPoint(int ptX, int ptY)
        {
            this.X = ptX;
            this.Y = ptY;
        }
    }

    #endregion

    #region SyncDataSet

    /// <summary>
    /// 元素数据包装类
    /// </summary>
    [Serializable]
    public class ElementInfo
    {
        /// <summary>
        /// 所属页面GUID
        /// </summary>
        public string SlideGUID = string.Empty;

        /// <summary>
        /// 元素GUID
        /// </summary>
        public string ElementGUID = string.Empty;

        /// <summary>
        /// 元素数据
        /// </summary>
        public string ElementData = string.Empty;

        /// <summary>
        /// Add ctor
        /// </summary>
        /// <param name="slideGUID">所属页面GUID</param>
        /// <param name="elementData">元素数据</param>
        public ElementInfo(string slideGUID, string elementData)
        {
            // ElementGUID keeps its empty-string default in this two-argument form.
            this.SlideGUID = slideGUID;
            this.ElementData = elementData;
        }

        /// <summary>
        /// Add ctor
        /// </summary>
        /// <param name="slideGUID">所属页面GUID</param>
        /// <param name="elementGUID">元素GUID</param>
        /// <param name="elementData">元素数据</param>
        public ElementInfo(string slideGUID, string elementGUID, string elementData)
        {
            this.SlideGUID = slideGUID;
            this.ElementGUID = elementGUID;
            this.ElementData = elementData;
        }
    }

    /// <summary>
    /// 元素数据集合类
    /// </summary>
    [Serializable]
    public class ElementInfoCollection
    {
        /// <summary>
        /// 元素GUID集合
        /// </summary>
        private List<string> ElementGUIDList;

        /// <summary>
        /// 元素数据集合
        /// </summary>
        private List<string> ElementDataList;

        /// <summary>
        /// 所属页面GUID
        /// </summary>
        public string SlideGUID = string.Empty;

        /// <summary>
        /// Init ctor
        /// </summary>
        public ElementInfoCollection(string slideGUID)
        {
            // Two parallel lists: Add appends to both, so index i of Guid belongs to index i of
            // Data.
            this.ElementGUIDList = new List<string>();
            this.ElementDataList = new List<string>();
            this.SlideGUID = slideGUID;
        }

        /// <summary>
        /// 集合为空标识
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // True only when both lists are empty; since Data and Guid hand out the live
                // lists, a caller adding to just one makes IsEmpty and Count disagree about size.
                return this.ElementGUIDList.Count + this.ElementDataList.Count == 0;
            }
        }

        /// <summary>
        /// element data count.
        /// </summary>
        public int Count
        {
            // Counts data entries only, which matches the GUID count as long as entries go in
            // through Add.
            get { return this.ElementDataList.Count; }
        }

        /// <summary>
        /// No duplicate check is made, so the same GUID can appear twice with different data.
        /// </summary>
        public void Add(string guid, string data)
        {
            this.ElementGUIDList.Add(guid);
            this.ElementDataList.Add(data);
        }

        /// <summary>
        /// 元素数据集合
        /// </summary>
        public List<string> Data
        {
            // Returns the live list, not a copy, so changes made through it change the collection.
            get { return this.ElementDataList; }
        }

        public List<string> Guid
        {
            get { return this.ElementGUIDList; }
        }
    }

    /// <summary>
    /// guid集合类
    /// </summary>
    [Serializable]
    public class GUIDCollection
    {
        /// <summary>
        /// guid数据包装类集合
        /// </summary>
        public List<string> GUIDList;

        /// <summary>
        /// guid为空标识
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Also treats a null list as empty, since GUIDList is a public field a caller can
                // set to null.
                return this.GUIDList == null || this.GUIDList.Count == 0;
            }
        }

        /// <summary>
        /// 附加GUID
        /// </summary>
        public string GUIDExtra = string.Empty;

        public GUIDCollection()
        {
            this.GUIDList = new List<string>();
        }

        /// <summary>
        /// The GUID goes to GUIDExtra, not into the list, so a collection built this way starts
        /// empty.
        /// </summary>
        public GUIDCollection(string guid)
        {
            this.GUIDList = new List<string>();
            this.GUIDExtra = guid;
        }

        public void Add(string guid)
        {
            this.GUIDList.Add(guid);
        }
    }

    /// <summary>
    /// 图标数据资源包装类
    /// </summary>
    [Serializable]
    public class SvgResource
    {
        /// <summary>
        /// 图标数据
        /// </summary>
        public byte[] Data;

        /// <summary>
        /// 图标元素GUID列表
        /// </summary>
        public List<string> GUIDList;

        /// <summary>
        /// 图标数据md5, 作为唯一标识
        /// </summary>
        public string MD5 = string.Empty;

        /// <summary>
        /// 图标文件名
        /// </summary>
        public string FileName = string.Empty;

        /// <summary>
        /// Init ctor
        /// </summary>
        /// <param name="md5">图标数据md5</param>
        /// <param name="filename">图标文件名</param>
        /// <param name="data">图标数据</param>
        public SvgResource(string md5, string filename, byte[] data)
        {
            // The MD5 value is stored as passed; this class neither computes it nor checks it
            // against Data.
            this.MD5 = md5;
            this.FileName = filename;
            this.Data = data;
        }
    }

    #endregion
}
