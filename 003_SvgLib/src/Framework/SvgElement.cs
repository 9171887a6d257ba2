#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using SvgLib.Framework.Interface;
using Matrix = Android.Graphics.Matrix;
using PointF = System.Drawing.PointF;
using Point = System.Drawing.Point;

#endregion

namespace SvgLib.Framework
{
    /// <summary>
    /// This class represents SVG elements.
    /// </summary>
    [DefaultProperty("Id")]
    public class SvgElement :  ISvgContainer<SvgElement> , IPanable, IRotatable, IStretchable
    {
        /// <summary>
        /// The possible types of elements.
        /// </summary>
        public enum SvgElementType
        {
            /// <summary>
            /// typeUnsupported is the first member, value 0, and is the type the constructor gives
            /// every element until a subclass constructor sets its own.
            /// </summary>
            typeUnsupported,
            typeSvg,
            typeDesc,
            typeText,
            typeTSpan,
            typeGroup,
            typeTable,
            typeRect,
            typeCircle,
            typeEllipse,
            typeArc,
            typeLine,
            typePath,
            typePolygon,
            typeTrapezia,
            typePolygline,
            typeModePolyline,
            typeImage,
            typeCell,
            typeRuler,
            typeTriangle,
            typeSolidPolyline,
            typeLinearGradientPolyline,
            typeTextureColorPolyline,
            typeRedYellowBluePolyline,
            typePie,
            type_MathTool_Protractor,
            typeTrapezoidCube,
            typeTrapezoidCubeDesk,
            typeTrapezoidCubeCone,
            typeTrapezoidCubeCircle
        }

        /// <summary>
        /// The possible types of point position.
        /// </summary>
        public enum PointPosition
        {
            /// <summary>
            /// ppUndefined, value -1, is what SearchPoint returns when the point hits nothing
            /// belonging to the element.
            /// </summary>
            ppUndefined = -1,
            ppSelect = 0,
            ppRotate,
            ppScale,
            ppTargetLink,
            ppContextMenu,
            ppRotateCenter,
            ppRightBorder,
            ppLeftBorder,
            ppTopBorder,
            ppBottomBorder,
            ppArcRadius, 	
            ppHotPoints,      
            ppHotRegions,      
            ppHotOtherRegions,      
            ppTextBeam,
            ppVoice,
            /// <summary>
            /// ppInside is an alias with the same value 0 as ppSelect, so a comparison with either
            /// gives the same result and a switch cannot list both as separate cases.
            /// </summary>
            ppInside = ppSelect
        };

        #region Event definition
        /// <summary>
        /// 创建事件
        /// </summary>
        internal event EventHandler CreatePropertyChanged;
        /// <summary>
        /// 平移事件
        /// </summary>
        internal event EventHandler MovePropertyChanged;
        /// <summary>
        /// 旋转事件
        /// </summary>
        internal event EventHandler RotatePropertyChanged;
        /// <summary>
        /// 伸缩事件
        /// </summary>
        internal event EventHandler StretchPropertyChanged;
        /// <summary>
        /// 拍照事件
        /// </summary>
        internal event EventHandler SnapshotEvent;
        /// <summary>
        /// 橡皮事件
        /// </summary>
        internal event EventHandler EraseEventHandler;
        /// <summary>
        /// 热点运动事件
        /// </summary>
        internal event EventHandler HotpointMoveEventHandler;
        /// <summary>
        /// 翻转事件
        /// </summary>
        internal event EventHandler FlipEventHandler;


        /// <summary>
        /// 创建事件
        /// </summary>
        public void raiseCreateEvent()
        {
            // The constructor subscribes SvgElement_CreatePropertyChanged, so for an element built
            // here the base handler runs first, followed by any handlers added later, in the order
            // they were added.
            if (CreatePropertyChanged != null)
            {
                CreatePropertyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 平移事件
        /// </summary>
        public void raiseMoveEvent()
        {
            // Raising a move event runs SvgElement_MovePropertyChanged, which in this class only
            // forwards to the children of a group and pushes no replay record.
            if (MovePropertyChanged != null)
            {
                MovePropertyChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 拍照事件
        /// </summary>
        public void raiseSnapshotEvent()
        {
            // For a group the snapshot handler visits the children and each child that is not a
            // tool pushes its own snapshot; the group pushes none for itself.
            if (SnapshotEvent != null)
            {
                SnapshotEvent(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 旋转事件
        /// </summary>
        public void raiseRotateEvent()
        {
            // Unlike the other base handlers, the rotate handler has no group branch, so a group
            // is treated like any other element and its children receive nothing.
            if (RotatePropertyChanged != null)
            {
                RotatePropertyChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 伸缩事件
        /// </summary>
        public void raiseStretchEvent()
        {
            // For a group the stretch handler visits each child; in this class GetOperation gives
            // null for Stretch, so records are pushed only by subclasses that override it.
            if (StretchPropertyChanged != null)
            {
                StretchPropertyChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 橡皮事件
        /// </summary>
        public void raiseEraseEvent()
        {
            // The handler subscribed by the constructor is empty, so raising this has an effect
            // only through handlers attached elsewhere.
            if (EraseEventHandler != null)
            {
                EraseEventHandler(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 热点运动事件
        /// </summary>
        public void raiseHotpointMoveEvent()
        {
            // For a group each child is visited; a record is pushed only when a subclass's
            // GetOperation returns one for HotpointMove.
            if (HotpointMoveEventHandler != null)
            {
                HotpointMoveEventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 翻转事件
        /// </summary>
        public void raiseFlipEvent()
        {
            // GetOperation does build a flip record in this class, holding both flip flags as they
            // are at the moment of raising, and Replay later restores exactly those values.
            if (FlipEventHandler != null)
            {
                FlipEventHandler(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Does nothing in this class; subclasses can override it to react to a property path.
        /// </summary>
        public virtual void ProcessPropertyChange(IList path)
        {
        }


        #region Protected Members

        /// <summary>
        /// Side of the square holding the rotate and stretch handles; OnBoundingUpdated also places
        /// the rotate handle two of these above the center line's top edge offset.
        /// </summary>
        protected const float RotateCircleHeight = 20;
        /// <summary>
        /// Margin by which SearchPoint grows the bounding box, so a touch up to 10 units outside
        /// the box still counts as ppSelect.
        /// </summary>
        protected const float RotateCircleRadius = 10;

        /// <summary>
        /// Side of the square m_rectLink, which OnBoundingUpdated puts in the bottom-left corner
        /// inside the bounding box.
        /// </summary>
        protected const float TargetLinkRectangleLen = 26;

        protected bool m_bReplayed = false;

        /// <summary>
        /// Rotate handle in element-local coordinates, origin at the element center; set by
        /// OnBoundingUpdated, drawn by DrawSelectedMark and hit-tested as an enlarged copy by
        /// SearchPoint.
        /// </summary>
        protected RectangleF m_rectMidtop;

        /// <summary>
        /// Stretch handle, placed just beyond the bottom-right corner of the bounding box in local
        /// coordinates.
        /// </summary>
        protected RectangleF m_rectRightbottom;

        /// <summary>
        /// @brief 链接目标矩形
        /// </summary>
        protected RectangleF m_rectLink;

        /// <summary>
        /// @brief 右边中点位置
        /// </summary>
        protected RectangleF m_rectRightMid;

        /// <summary>
        /// @brief 左边中点位置
        /// </summary>
        protected RectangleF m_rectLeftMid;

        /// <summary>
        /// @brief 垂直翻转标记
        /// </summary>
        protected bool m_bVertFlipped;

        /// <summary>
        /// @brief 水平翻转标记
        /// </summary>
        protected bool m_bHorizFlipped;

        /// <summary>
        /// @brief 拷贝标记
        /// </summary>
        protected bool m_bSvgDragCopy;

        /// <summary>
        /// @brief 选择笔的宽度
        /// </summary>
        protected float m_nSelPenWidth;

        /// <summary>
        /// @brief 当前点
        /// </summary>
        protected PointF m_ptStretchCurrent;

        protected PointF m_ptInitStretchCurrent;

        /// <summary>
        /// Read and written through IsTool; tool elements are left out of GetXML output, record no
        /// replay operations in the base handlers and get a reduced selection mark.
        /// </summary>
        private bool m_bIsTool;

        /// <summary>
        /// @brief 量角器标记
        /// </summary>
        protected bool m_bSvgProtractor;


        /// <summary>
        /// @brief 移动旋转中心标记
        /// </summary>
        protected bool m_bRotateMove;

        /// <summary>
        /// @brief 显示顺序
        /// </summary>
        private int m_nOrderOfShow;

        /// <summary>
        /// @brief 是否显示旋转中心
        /// </summary>
        protected bool m_bShowRotateCenter;

        /// <summary>
        /// @brief 是否是播放
        /// </summary>
        protected bool m_bEmbeddedPlaying;

        /// <summary>
        /// @brief 特殊显示模式
        /// </summary>
        private SvgAttribute.SpecialShowMode m_nSpecialShowMode;

        /// <summary>
        /// @brief 横向位移
        /// </summary>
        protected int m_nDisX;

        /// <summary>
        /// @brief 纵向位移
        /// </summary>
        protected int m_nDisY;

        /// <summary>
        /// @brief 是否正在旋转
        /// </summary>
        protected bool m_bRotating;

        /// <summary>
        /// @brief 是否已经将XML存储至回溯队列中
        /// </summary>
        internal bool m_bSavedXMLIntoReplay;

        /// <summary>
        /// 操作队列
        /// </summary>
        private IList m_lstOper = new ArrayList();

        /// <summary>
        /// 包围盒
        /// </summary>
        protected RectangleF m_rectBounding;

        /// <summary>
        /// @brief 父节点
        /// </summary>
        protected SvgElement m_Parent;

        /// <summary>
        /// @brief 子元素
        /// </summary>
        protected SvgElement m_Child;

        /// <summary>
        /// @brief 最后一个子元素
        /// </summary>
        protected SvgElement m_LastChild;

        /// <summary>
        /// @brief 下一个元素
        /// </summary>
        protected SvgElement m_Next;

        /// <summary>
        /// @brief 上一个元素
        /// </summary>
        protected SvgElement m_Previous;

        /// <summary>
        /// @brief 所属文档
        /// </summary>
        public SvgDoc m_doc;


        /// <summary>
        /// @brief 平移标记
        /// </summary>
        internal bool m_bCanPan = true;

        /// <summary>
        /// @brief 旋转标记
        /// </summary>
        internal bool m_bCanRotate = true;

        /// <summary>
        /// @brief 伸缩标记
        /// </summary>
        internal bool m_bCanStretch = true;

        /// <summary>
        /// @brief 移动旋转中心标记
        /// </summary>
        internal bool m_bCanMoveRotateCenter = true;

        /// <summary>
        /// @brief 撤销重做处理
        /// </summary>
        internal bool m_bCanUndoRedo = true;

        /// <summary>
        /// @brief 状态回溯处理
        /// </summary>
        internal bool m_bCanReplay = true;

        /// <summary>
        /// @brief 组合标记
        /// </summary>
        internal bool m_bCanGroup = true;

        /// <summary>
        /// @brief 翻转标记
        /// </summary>
        internal bool m_bCanFlip = true;

        /// <summary>
        /// @brief 属性队列
        /// </summary>
        private ArrayList m_arrayAttributes;

        #endregion


        #region 物体属性
        /// <summary>
        /// @brief 是否可见
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// @brief 是否锁定
        /// </summary>
        public bool Locked { get; protected set; }
        /// <summary>
        /// @brief 是否被选择
        /// </summary>
        public bool Selected { get; internal set; }

        /// <summary>
        /// @brief 显示x方向坐标
        /// </summary>
        public float XCenter { get; protected set; }
        /// <summary>
        /// @brief 显示y方向坐标
        /// </summary>
        public float YCenter { get; protected set; }
        /// <summary>
        /// @brief 初始x方向坐标
        /// </summary>
        public float XCenter0 { get; protected set; }
        /// <summary>
        /// @brief 初始y方向坐标
        /// </summary>
        public float YCenter0 { get; protected set; }
        /// <summary>
        /// @brief 初始x坐标
        /// </summary>
        public float InitXPos { get; protected set; }
        /// <summary>
        /// @brief 初始y坐标
        /// </summary>
        public float InitYPos { get; protected set; }

        /// <summary>
        /// @brief 显示x方向坐标
        /// </summary>
        public float XRealCenter { get; protected set; }
        /// <summary>
        /// @brief 显示y方向坐标
        /// </summary>
        public float YRealCenter { get; protected set; }
        /// <summary>
        /// WidthValue and HeightValue are the size GlobalBounding uses; DrawSelectedMark and
        /// SearchPoint also use WidthValue to place the voice icon and its hit area.
        /// </summary>
        public float WidthValue { get; protected set; }
        public float HeightValue { get; protected set; }
        public float WidthValue0 { get; protected set; }
        public float HeightValue0 { get; protected set; }
        /// <summary>
        /// @brief 旋转标记
        /// </summary>
        public bool Rotated { get; protected set; }
        /// <summary>
        /// @brief 旋转角度
        /// </summary>
        public float RotateAngle { get; protected set; }
        /// <summary>
        /// @brief 旋转中心x坐标
        /// </summary>
        public float XRotateCenter { get; protected set; }
        /// <summary>
        /// @brief 旋转中心y坐标
        /// </summary>
        public float YRotateCenter { get; protected set; }
        /// <summary>
        /// @brief 初始旋转角度
        /// </summary>
        public float RotateAngle0 { get; protected set; }
        /// <summary>
        /// @brief 初始旋转中心x坐标
        /// </summary>
        public float XRotateCenter0 { get; protected set; }
        /// <summary>
        /// @brief 初始旋转中心y坐标
        /// </summary>
        public float YRotateCenter0 { get; protected set; }

        /// <summary>
        /// @brief 平移标记
        /// </summary>
        public bool Translated { get; protected set; }
        /// <summary>
        /// @brief 平移x方向距离
        /// </summary>
        public float XTranslateDist { get; protected set; }
        /// <summary>
        /// @brief 平移y方向距离
        /// </summary>
        public float YTranslateDist { get; protected set; }
        /// <summary>
        /// @brief 初始平移x方向距离
        /// </summary>
        public float XTranslateDist0 { get; protected set; }
        /// <summary>
        /// @brief 初始平移y方向距离
        /// </summary>
        public float YTranslateDist0 { get; protected set; }

        /// <summary>
        /// @brief 伸缩标记
        /// </summary>
        public bool Scaled { get; protected set; }
        /// <summary>
        /// @brief 伸缩x方向值
        /// </summary>
        public float XScaleVal { get; protected set; }
        /// <summary>
        /// @brief 伸缩y方向值
        /// </summary>
        public float YScaleVal { get; protected set; }

        /// <summary>
        /// @brief 物体包围盒
        /// </summary>
        internal RectangleF ObjectBounding
        {
            // Returns the rectangle last given to OnBoundingUpdated, in local coordinates centered
            // on the element and already grown by half the stroke width on each side.
            get
            {
                return m_rectBounding;
            }
        }

        /// <summary>
        /// @brief 全局包围盒
        /// </summary>
        public RectangleF GlobalBounding
        {
            // Built only from the center and WidthValue/HeightValue, ignoring rotation,
            // translation and flips: center (100,50) with size 40x20 gives X 80, Y 40, width 40,
            // height 20.
            get
            {
                return new RectangleF(XCenter - WidthValue / 2, YCenter - HeightValue / 2, WidthValue, HeightValue);
            }
        }

        /// <summary>
        /// @brief GUID
        /// </summary>
        public Guid GUID
        {
            get
            {
                // guidSelf caches the parsed value so later reads skip both the attribute scan and
                // Guid.Parse.
                if (guidSelf != Guid.Empty)
                    return guidSelf;

                // An empty GUID attribute gets a fresh GUID written back, so from then on the
                // element keeps that value; the constructor fills this attribute, so this path
                // needs the value to have been cleared or replaced.
                string strGUID = GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Guid);
                if (strGUID == null || strGUID.Length == 0)
                {
                    Guid guid = Guid.NewGuid();
                    SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Guid, guid.ToString());
                    guidSelf = guid;
                    return guid;
                }

                // Guid.Parse throws FormatException for text that is not a GUID, and nothing here
                // catches it.
                guidSelf = Guid.Parse(GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Guid));
                return guidSelf;
            }

            // The setter clears the cache instead of storing value, so the next get parses the new
            // attribute text.
            internal set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Guid, value.ToString());
                guidSelf = Guid.Empty;
            }
        }
        #endregion

        #region 核心属性

        /// <summary>
        /// @brief Defines the identifier attribute.
        /// </summary>
        [CategoryAttribute("(Core)")]
        [BrowsableAttribute(false)]
        [DescriptionAttribute("Standard XML attribute for assigning a unique name to an element.")]
        public string Identifier
        {
            get
            {
                // The constructor adds the id attribute with a null value, so a new element
                // reports "" here until an id is set.
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrCore_Id);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrCore_Id, value);
            }
        }
        #endregion

        /// <summary>
        /// @brief 添加属性
        /// </summary>
        /// <param name="type"></param>
        /// <param name="objValue"></param>
        protected void AddAttr(SvgAttribute.SvgAttributeType type, object objValue = null)
        {
            // No check for an existing attribute of the same type is made; since every lookup and
            // typed setter stops at the first match, a later duplicate would be written to XML but
            // never read or changed by type.
            SvgAttribute obj = new SvgAttribute(type);
            obj.Value = objValue;
            m_arrayAttributes.Add(obj);
        }

        /// <summary>
        /// @brief 获取属性值
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal object GetAttributeValue(SvgAttribute.SvgAttributeType type)
        {
            // Linear scan in list order; null comes back both when the element has no attribute of
            // this type and when its value is null.
            for (int i = 0; i < m_arrayAttributes.Count; i++)
            {
                SvgAttribute t = (SvgAttribute)m_arrayAttributes[i];
                if (t.AttributeType == type)
                {
                    return t.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// @brief 获取属性字符串
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal string GetAttributeStringValue(SvgAttribute.SvgAttributeType type)
        {
            // Absent and null values both give "", so callers cannot tell them apart; any other
            // value goes through ToString, so a stored int 3 reads as "3".
            object s = GetAttributeValue(type);
            if (s != null)
            {
                return s.ToString();
            }
            return "";
        }

        /// <summary>
        /// @brief 获取属性整数值
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal int GetAttributeIntValue(SvgAttribute.SvgAttributeType type)
        {
            // The value goes through ToString and Convert.ToInt32; "1" gives 1, the value
            // FinishEleAttr tests for, while text that is not a whole number such as "1.5" or
            // "abc" throws inside the try and gives 0, as does an absent attribute.
            object s = GetAttributeValue(type);
            if (s != null)
            {
                int n = 0;
                try
                {
                    n = Convert.ToInt32(s.ToString());
                }
                catch
                {
                }
                return n;
            }
            return 0;
        }

        /// <summary>
        /// @brief 获取属性浮点值
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal float GetAttributeFloatValue(SvgAttribute.SvgAttributeType type)
        {
            object s = GetAttributeValue(type);
            if (s != null)
            {
                float n = 0;
                try
                {
                    // Empty text returns 0 at once; otherwise SvgDoc.ParseFloat reads it with
                    // localFormatProvider, whose decimal separator the constructor sets to "$",
                    // and any exception leaves n at 0.
                    if (s.ToString().Length == 0)
                        return 0;

                    n = SvgDoc.ParseFloat(s.ToString(), localFormatProvider);
                }
                catch
                {
                }
                return n;
            }
            return 0;
        }

        /// <summary>
        /// @brief 获取颜色值
        /// </summary>
        /// <param name="type"></param> 
        /// <returns></returns>
        internal System.Drawing.Color GetAttributeColorValue(SvgAttribute.SvgAttributeType type)
        {
            object s = GetAttributeValue(type);
            if (s != null)
            {
                System.Drawing.Color c = System.Drawing.Color.Black;
                try
                {
                    // The cast unboxes a stored System.Drawing.Color; any other stored type, such
                    // as a color string, throws InvalidCastException and the result stays Black,
                    // the same as for an absent attribute.
                    c = (System.Drawing.Color) s;
                }
                catch
                {
                }
                return c;
            }
            return System.Drawing.Color.Black;
        }

        /// <summary>
        /// @brief 设置属性值
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strValue"></param> 
        /// <returns></returns>
        internal bool SetAttributeValue(string strName, string strValue)
        {
            // Matches attributes by Name rather than by type, for values that arrive as text;
            // returns false when no attribute has that name, and then nothing is stored.
            bool b = false;

            // Every value except one whose name starts with xlink:href has the placeholder
            // characters that OpenXMLTag writes turned back: 'ð' to '<', 'ñ' to '>', 'ò' to '&',
            // 'ó' to newline and 'ô' to space.
            if (strName.StartsWith("xlink:href") == false)
            {
                char[] array = strValue.ToCharArray();
                for (int j = 0; j < array.Length; j++)
                {
                    if (array[j] == 'ð')
                    {
                        array[j] = '<';
                    }
                    if (array[j] == 'ñ')
                    {
                        array[j] = '>';
                    }
                    if (array[j] == 'ò')
                    {
                        array[j] = '&';
                    }
                    if (array[j] == 'ó')
                    {
                        array[j] = '\n';
                    }
                    if (array[j] == 'ô')
                    {
                        array[j] = ' ';
                    }
                }
                strValue = new string(array);
            }
            // Only the first attribute with the given name is changed; the loop breaks after it.
            for (int i = 0; i < m_arrayAttributes.Count; i++)
            {
                SvgAttribute s = (SvgAttribute)m_arrayAttributes[i];
                if (s.Name == strName)
                {
                    // How the text is stored depends on the attribute's data type; data types
                    // without a case here leave Value as it was, yet b is still set to true.
                    switch (s.AttributeDataType)
                    {
                        case SvgAttribute.SvgAttributeDataType.datatypeString:
                        case SvgAttribute.SvgAttributeDataType.datatypeHRef:
                            {
                                s.Value = strValue;
                            }
                            break;
                        case SvgAttribute.SvgAttributeDataType.datatypeEnum:
                            {
                                // Enum text is stored as its index in AttributeEnumValues: with
                                // values a, b, c the text "c" stores 2, while text not in the
                                // list, or a lookup that throws, stores 0, the first value.
                                int nValue = 0;
                                try
                                {
                                    for (int j = 0; j < s.AttributeEnumValues.Count;j++ )
                                    {
                                        if (strValue.Equals((string)s.AttributeEnumValues[j]))
                                        {
                                            nValue = j;
                                            break;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                s.Value = nValue;
                            }
                            break;
                        case SvgAttribute.SvgAttributeDataType.datatypeColor:
                            {
                                // An empty color string stores Transparent without parsing; any
                                // other text goes through the attribute's own String2Color.
                                if (strValue == "")
                                {
                                    s.Value = System.Drawing.Color.Transparent;
                                }
                                else
                                {
                                    System.Drawing.Color c = s.String2Color(strValue);
                                    s.Value = c;
                                }
                            }
                            break;
                    }
                    b = true;
                    break;
                }
            }
            return b;
        }

        /// <summary>
        /// @brief 设置属性值
        /// </summary>
        /// <param name="type"></param>
        /// <param name="objValue"></param> 
        /// <returns></returns>
        internal bool SetAttributeValue(SvgAttribute.SvgAttributeType type, object objValue)
        {
            // The object is stored as given, with no conversion, so its type decides how the
            // getters read it later: an int stored by OrderOfShow is read back through ToString.
            // Returns false and stores nothing when the element has no attribute of this type.
            bool b = false;
            for (int i = 0; i < m_arrayAttributes.Count; i++)
            {
                SvgAttribute s = (SvgAttribute)m_arrayAttributes[i];
                if (s.AttributeType == type)
                {
                    b = true;
                    s.Value = objValue;
                    break;
                }
            }
            return b;
        }

        /// <summary>
        /// @brief 填充属性队列
        /// </summary>
        /// <param name="aType"></param>
        /// <param name="aName"></param>
        /// <param name="aValue"></param>
        public void FillAttributeList(ArrayList aType, ArrayList aName, ArrayList aValue)
        {
            // Sorting changes this element's own list in place, so after any call its attributes,
            // and the attribute order in OpenXMLTag output, follow CEleComparer: by group, then by
            // type number.
            IComparer myComparer = new CEleComparer();
            m_arrayAttributes.Sort(myComparer);
            for (int i = 0; i < m_arrayAttributes.Count; i++)
            {
                SvgAttribute t = (SvgAttribute)m_arrayAttributes[i];
                // The three lists are filled in step, one entry per attribute, so index i in each
                // refers to the same attribute; callers pass in empty lists to get that pairing.
                aType.Add(t.AttributeType);
                aName.Add(t.Name);
                // Image href values are not copied into aValue: an empty value stands in for
                // them, so aValue stays as long as aType and aName.
                if (!(this.ElementType == SvgElementType.typeImage && t.AttributeType == SvgAttribute.SvgAttributeType.attrXLink_HRef))
                {
                    aValue.Add(t.Value);
                }
                else
                {
                    aValue.Add("");
                }
            }
        }

        /// <summary>
        /// @brief 克隆属性队列
        /// </summary>
        /// <param name="eleToClone"></param> 
        public void CloneAttributeList(SvgElement eleToClone)
        {
            // Replaces this element's attributes with new ones built from the source's types and
            // values, in the source's sorted order; the GUID attribute text comes across with the
            // rest, and an image source's href arrives as "".
            ArrayList aType = new ArrayList();
            ArrayList aName = new ArrayList();
            ArrayList aValue = new ArrayList();
            eleToClone.FillAttributeList(aType, aName, aValue);
            m_arrayAttributes.Clear();
            for (int i = 0; i < aType.Count; i++)
            {
                AddAttr((SvgAttribute.SvgAttributeType)aType[i], aValue[i]);
            }
            // The text content is copied only when this element's HasValue is set; the source's
            // flag is not consulted.
            if (HasValue)
            {
                ElementValue = eleToClone.ElementValue;
            }
        }


        #region Public Members

        /// <summary>
        /// Clears all five tree links; the constructor calls it so every new element starts
        /// detached.
        /// </summary>
        protected void initLink()
        {
            m_Parent = null;
            m_Child = null;
            m_LastChild = null;
            m_Previous = null;
            m_Next = null;
        }

        #region SVG元素属性

        /// <summary>
        /// @brief 父元素
        /// </summary>
        public SvgElement Parent
        {
            get
            {
                return m_Parent;
            }
            set
            {
                // Null clears only this element's pointer and leaves it in the old parent's child
                // chain; a non-null value appends it as that parent's last child, and an element
                // still linked elsewhere keeps its old m_Next.
                if (value == null)
                {
                    m_Parent = null;
                    return;
                }
                m_Parent = value;

                // The first child of an empty parent becomes m_Child here and m_LastChild just
                // below.
                if (m_Parent.m_Child == null)
                {
                    m_Parent.m_Child = this;
                }

                if (m_Parent.m_LastChild == null)
                {
                    m_Parent.m_LastChild = this;
                }
                else
                {
                   // Append: the old last child points forward to this element, this points back,
                   // then this becomes the last child, so children A, B followed by setting
                   // C.Parent give A, B, C.
                   m_Parent.m_LastChild.m_Next = this;
                   this.m_Previous = m_Parent.m_LastChild;
                    m_Parent.m_LastChild = this;
                }
            }
        }
        /// <summary>
        /// @brief 子元素
        /// </summary>
        public SvgElement Child
        {
            get
            {
                return m_Child;
            }
            set
            {
                // Null empties this element's child pointers only; the former children keep their
                // parent and sibling links.
                if (value == null)
                {
                    m_Child = null;
                    m_LastChild = null;
                    return;
                }
                // Setting the current first child again returns at once; without this test the
                // element would become its own next sibling.
                if (value.m_Parent == this && value.m_Parent.Child == value)
                {
                    return;
                }
                // Prepend: value goes in front of the current first child, so children B, C
                // followed by setting Child to A give A, B, C; m_LastChild is set only when the
                // chain was empty.
                value.m_Parent = this;

                if (m_Child != null)
                {
                    value.m_Next = m_Child;
                    m_Child.m_Previous = value;
                }
                m_Child = value;

                if (m_LastChild == null)
                {
                    m_LastChild = value;
                }

            }
        }
        /// <summary>
        /// @brief 当前元素的最后一个子元素
        /// </summary>
        public SvgElement LastChild
        {
            get
            {
                return m_LastChild;
            }
            set
            {
                // Null empties both child pointers, as the Child setter does.
                if (value == null)
                {
                    m_Child = null;
                    m_LastChild = null;
                    return;
                }
                // Setting the current last child again returns at once; without it the element
                // would point to itself as its next sibling.
                if (value.m_Parent == this && value.m_Parent.LastChild == value)
                {
                    return;
                }
                value.m_Parent = this;

                // Append at the end: children A, B followed by setting LastChild to C give A, B,
                // C, and C's m_Next is cleared.
                if (m_LastChild != null)
                {
                    m_LastChild.m_Next = value;
                    value.m_Previous = m_LastChild;
                    value.m_Next = null;
                }
                m_LastChild = value;

                if (m_Child == null)
                {
                    m_Child = value;
                }

            }
        }
        /// <summary>
        /// @brief 下一个元素
        /// </summary>
        public SvgElement Next
        {
            get
            {
                return m_Next;
            }
            set
            {
                // Inserts this element directly before value, taking value's parent and previous
                // sibling: A, C followed by setting B.Next to C give A, B, C. Null is ignored.
                if (value == null)
                {
                    return;
                }
                m_Parent = value.m_Parent;
                m_Previous = value.m_Previous;
                m_Next = value;
                // With no previous sibling, value was the first child, so the parent's m_Child
                // moves to this element.
                if (value.m_Previous != null)
                {
                    value.m_Previous.m_Next = this;
                }
                else if (value.m_Parent.m_Child == value)
                {
                    value.m_Parent.m_Child = this;
                }

                value.m_Previous = this;
            }
        }

        /// <summary>
        /// @brief 上一个元素
        /// </summary>
        public SvgElement Previous
        {
            get
            {
                return m_Previous;
            }
            set
            {
                // Inserts this element directly after value, taking value's parent and next
                // sibling: A, C followed by setting B.Previous to A give A, B, C. Null is ignored.
                if (value == null)
                {
                    return;
                }
                m_Parent = value.m_Parent;
                m_Next = value.m_Next;
                m_Previous = value;
                if (value.m_Next != null)
                {
                    value.m_Next.m_Previous = this;
                }
                value.m_Next = this;

                // When value was the parent's last child, this element becomes the last child
                // instead.
                if (value.m_Parent != null)
                {
                    if (value.m_Parent.m_LastChild == value)
                    {
                        value.m_Parent.m_LastChild = this;
                    }
                }
            }
        }

        /// <summary>
        /// Detaches this element and closes the gap it leaves, so A, B, C with B unlinked gives A,
        /// C; the element keeps its own children, so the whole subtree travels with it.
        /// </summary>
        public void unlinkElement()
        {
            SvgElement obj = this.m_Parent;
            SvgElement next = this.m_Next;
            SvgElement previous = this.m_Previous;

            if (obj != null)
            {
                if (obj.m_Child == this)
                    obj.m_Child = next;
                if (obj.m_LastChild == this)
                    obj.m_LastChild = previous;
            }

            if (next != null)
                next.m_Previous = previous;

            if (previous != null)
                previous.m_Next = next;

            this.m_Parent = null;
            this.m_Previous = null;
            this.m_Next = null;
        }

        #endregion

        #region General data
        /// <summary>
        /// @brief Gets or sets the id.
        /// </summary>
        public int InternalId
        {
            get;
            internal set;
        }

        /// <summary>
        /// @brief Gets the name.
        /// </summary>
        public string ElementName
        {
            get;
            internal set;
        }

        public string ElementFriendName
        {
            get;
            set;
        }

        /// <summary>
        /// @brief Gets the value.
        /// </summary>
        public string ElementValue
        {
            get;
            set;
        }

        /// <summary>
        /// @brief Gets the type of this element.
        /// </summary>
        public SvgElementType ElementType
        {
            // Set by subclass constructors; the group tests in the event handlers and the image
            // href handling in XML output depend on it.
            get;
            protected set;
        }

        /// <summary>
        /// @brief Gets a value indicating whether this element has a value.
        /// </summary>
        public bool HasValue
        {
            // Read by CloneAttributeList to decide whether text content is copied.
            get;
            internal set;
        }

        /// <summary>
        /// Writes every attribute in list order through each attribute's GetXML, so the list order,
        /// which FillAttributeList's sort can change, is the output order. For an image,
        /// bOnlyNormalAttr leaves the href out; otherwise it is written from SvgImage.HRef rather
        /// than from the stored value.
        /// </summary>
        public string OpenXMLTag(bool bOnlyNormalAttr = false)
        {
            string str = "<" + ElementName;
            for (int i = 0; i < m_arrayAttributes.Count; i++)
            {
                SvgAttribute t = (SvgAttribute)m_arrayAttributes[i];
                if (this.ElementType == SvgElementType.typeImage && t.AttributeType == SvgAttribute.SvgAttributeType.attrXLink_HRef)
                {
                    if (!bOnlyNormalAttr)
                        str += " xlink:href=\"" + (((SvgLib.Elements.SvgImage)this).HRef + "\"");
                }
                else
                {
                    str += t.GetXML();
                }
            }
            // No text and no children give a self-closing tag; no text but children leave the tag
            // open for the child XML and the end tag from CloseXMLTag.
            if (ElementValue == "")
            {
                if ((this.m_Child == null))
                    str += "/>\n";
                else
                    str += ">\n";
            }
            else
            {
                // Text content follows the open tag with '<', '>', '&', newline and space swapped
                // for the same placeholder characters SetAttributeValue(string, string) turns
                // back, so "a b" is written as "aôb".
                str += ">";
                char[] array = ElementValue.ToCharArray();
                for (int j = 0; j < array.Length; j++)
                {
                    if (array[j] == '<')
                    {
                        array[j] = 'ð';
                    }
                    if (array[j] == '>')
                    {
                        array[j] = 'ñ';
                    }
                    if (array[j] == '&')
                    {
                        array[j] = 'ò';
                    }
                    if (array[j] == '\n')
                    {
                        array[j] = 'ó';
                    }
                    if (array[j] == ' ')
                    {
                        array[j] = 'ô';
                    }
                }
                str += new string(array);
            }
            return str;
        }

        /// <summary>
        /// Returns "" in exactly the case where OpenXMLTag wrote a self-closing tag, since both
        /// test empty text and no children, so start and end tags always pair up.
        /// </summary>
        public string CloseXMLTag()
        {
            if (ElementValue == "" && this.m_Child == null)
            {
                return "";
            }

            return "</" + this.ElementName + ">\n";
        }

        /// <summary>
        /// Writes this element and its subtree, then recurses into m_Next, so called on a first
        /// child it writes the whole sibling chain. A tool element and its subtree are skipped but
        /// the siblings after it are still written.
        /// </summary>
        private string GetXML(bool bOnlyNormalAttr = false)
        {
            string strXML = "";
            try
            {
                if (m_bIsTool == false)
                {
                    strXML = OpenXMLTag(bOnlyNormalAttr);
                    if (this.m_Child != null)
                    {
                        string strChild = m_Child.GetXML(bOnlyNormalAttr);
                        strXML += strChild;
                    }
                    string strClose = CloseXMLTag();

                    strXML += strClose;
                }
            }
            catch
            {
            }

            // An exception while writing this element keeps whatever strXML held at that point and
            // goes on to the siblings, so part of one element can be absent from the output.
            if (this.m_Next != null)
            {
                strXML += m_Next.GetXML(bOnlyNormalAttr);
            }

            return strXML;
        }

        /// <summary>
        /// Writes only this element and its children, not the siblings after it; this element's own
        /// IsTool is not tested here, while tool children are skipped by GetXML.
        /// </summary>
        public string GetTagXml(bool bOnlyNormalAttr = false)
        {
            string strXML = OpenXMLTag(bOnlyNormalAttr);
            if (this.m_Child != null)
            {
                strXML += this.m_Child.GetXML(bOnlyNormalAttr);
            }

            strXML += CloseXMLTag();
            return strXML;
        }

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// Orders attributes by AttributeGroup first and, within a group, by the numeric value of
        /// AttributeType, both ascending.
        /// </summary>
        private class CEleComparer : IComparer
        {
            int IComparer.Compare(object x, object y)
            {
                SvgAttribute u = (SvgAttribute)x;
                SvgAttribute v = (SvgAttribute)y;
                if (u.AttributeGroup == v.AttributeGroup)
                {
                    if ((int)u.AttributeType < (int)v.AttributeType)
                        return -1;
                    else
                        return 1;
                }
                else if ((int)u.AttributeGroup < (int)v.AttributeGroup)
                    return -1;
                else
                    return 1;
            }
        } //End of Class CEleComparer : IComparer

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// @brief 保护型构造函数
        /// </summary>
        /// <param name="doc"></param>
        protected SvgElement(SvgDoc doc)
        {
            // Every element starts with the same fourteen attributes in this order, each with a
            // null value except the GUID, which gets a newly generated value.
            this.m_doc = doc;
            // default core attributes
            m_arrayAttributes = new ArrayList();
            AddAttr(SvgAttribute.SvgAttributeType.attrCore_Id, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Guid, Guid.NewGuid().ToString());

            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Transform, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Lock, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_HorizFlip, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_VertFlip, null);

            AddAttr(SvgAttribute.SvgAttributeType.attrXLink_Target, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrXLink_Voice, null);

            AddAttr(SvgAttribute.SvgAttributeType.attrXLink_Voice_StartTime, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrXLink_Voice_StopTime, null);

            AddAttr(SvgAttribute.SvgAttributeType.attrProperty_OrderOfShow, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrProperty_SpecialShowMode, null);

            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Zoom, null);
            AddAttr(SvgAttribute.SvgAttributeType.attrSpecific_Rotate1, null);

            initLink();

            // A subclass constructor runs after this one and replaces these defaults; until then
            // OpenXMLTag writes the tag name "unsupported".
            ElementName = "unsupported";
            ElementValue = "";
            HasValue = false;
            ElementType = SvgElementType.typeUnsupported;
            Selected = false;
            m_bSvgDragCopy = false;
            // The selection pen width is added to the size in OnBoundingUpdated, so handles sit
            // beyond the drawn selection frame.
            m_nSelPenWidth = 2;

            InitXPos = 0;
            InitYPos = 0;

            XCenter = 0;
            YCenter = 0;

            XCenter0 = 0;
            YCenter0 = 0;

            Rotated = false;
            RotateAngle = 0;
            XRotateCenter = 0;
            YRotateCenter = 0;

            RotateAngle0 = 0;
            XRotateCenter0 = 0;
            YRotateCenter0 = 0;

            Translated = false;
            XTranslateDist = 0;
            YTranslateDist = 0;

            XTranslateDist0 = 0;
            YTranslateDist0 = 0;

            Scaled = false;
            XScaleVal = 0;
            YScaleVal = 0;

            Visible = true;
            Locked = false;

            m_bHorizFlipped = false;
            m_bVertFlipped = false;

            m_bRotateMove = false;
            m_bIsTool = false;

            // localFormatProvider is static, so this assignment, made again by every constructor,
            // changes number formatting for all elements; with "$" as separator, 12.5 formatted
            // with "f2" gives "12$50".
            localFormatProvider.NumberDecimalSeparator = "$";

            // Each element subscribes its own handlers; a group's handlers call the children's
            // handlers directly rather than raising the children's events, so other subscribers of
            // a child are not notified.
            CreatePropertyChanged += new EventHandler(SvgElement_CreatePropertyChanged);
            MovePropertyChanged += new EventHandler(SvgElement_MovePropertyChanged);
            StretchPropertyChanged += new EventHandler(SvgElement_StretchPropertyChanged);
            RotatePropertyChanged += new EventHandler(SvgElement_RotatePropertyChanged);
            SnapshotEvent += new EventHandler(SvgElement_SnapshotEvent);

            EraseEventHandler += new EventHandler(SvgElement_EraseEventHandler);

            HotpointMoveEventHandler += new EventHandler(SvgElement_HotpointMoveEventHandler);
            FlipEventHandler += new EventHandler(SvgElement_FlipEventHandler);

        }

        /// <summary>
        /// @brief 消息处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SvgElement_CreatePropertyChanged(object sender, EventArgs e)
        {
            // A group hands creation to each direct child, and a child that is a group passes it
            // on again, so every element below records its own; the group itself records nothing.
            if (this.ElementType == SvgElementType.typeGroup)
            {
                SvgElement child = Child;
                while (child != null)
                {
                    child.SvgElement_CreatePropertyChanged(sender, e);
                    child = child.Next;
                }

                return;
            }

            if (IsTool)
                return;

            // A snapshot is pushed before the create record, and each pushed record is also kept
            // in m_lstOper. In this class GetOperation gives null for Create, so only the snapshot
            // is pushed unless a subclass overrides it.
            SvgOperation pOperSnap = GetOperation(SvgOperationManager.OperationType.OperationType_SnapShot);
            if (pOperSnap != null)
            {
                SvgManager.Instance.ReplayInstance.Push(pOperSnap);
                m_lstOper.Add(pOperSnap);
            }

            SvgOperation pOper = GetOperation(SvgOperationManager.OperationType.OperationType_Create);
            if (pOper != null)
            {
                SvgManager.Instance.ReplayInstance.Push(pOper);
                m_lstOper.Add(pOper);
            }
        }

        /// <summary>
        /// @brief 处理拍照消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SvgElement_SnapshotEvent(object sender, EventArgs e)
        {
            if (this.ElementType == SvgElementType.typeGroup)
            {
                SvgElement child = Child;
                while (child != null)
                {
                    child.SvgElement_SnapshotEvent(sender, e);
                    child = child.Next;
                }

                return;
            }

            if (IsTool)
                return;

            // GetOperation for a snapshot calls SvgEnd before it captures GetModifiableAttributes,
            // so the captured text follows whatever SvgEnd commits.
            SvgOperation pOper = GetOperation(SvgOperationManager.OperationType.OperationType_SnapShot);
            if (pOper != null)
            {
                SvgManager.Instance.ReplayInstance.Push(pOper);
                m_lstOper.Add(pOper);
            }

        }

        /// <summary>
        /// @brief 处理旋转消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void SvgElement_RotatePropertyChanged(object sender, EventArgs e)
        {
            // Tool elements record nothing; for others a record is pushed only when GetOperation
            // returns one for Rotate, which in this class it does not. This handler is virtual, so
            // subclasses can replace it.
            if (IsTool)
                return;

            SvgOperation pOper = GetOperation(SvgOperationManager.OperationType.OperationType_Rotate);
            if (pOper != null)
            {
                SvgManager.Instance.ReplayInstance.Push(pOper);
                m_lstOper.Add(pOper);
            }

        }

        /// <summary>
        /// @brief 处理伸缩消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SvgElement_StretchPropertyChanged(object sender, EventArgs e)
        {
            if (this.ElementType == SvgElementType.typeGroup)
            {
                SvgElement child = Child;
                while (child != null)
                {
                    child.SvgElement_StretchPropertyChanged(sender, e);
                    child = child.Next;
                }

                return;
            }

            if (IsTool)
                return;

            SvgOperation pOper = GetOperation(SvgOperationManager.OperationType.OperationType_Stretch);
            if (pOper != null)
            {
                SvgManager.Instance.ReplayInstance.Push(pOper);
                m_lstOper.Add(pOper);
            }
        }

        /// <summary>
        /// @brief 处理平移消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SvgElement_MovePropertyChanged(object sender, EventArgs e)
        {
            // For a group the move reaches every child; for any other element, tool or not, the
            // handler returns without recording.
            if (this.ElementType == SvgElementType.typeGroup)
            {
                SvgElement child = Child;
                while (child != null)
                {
                    child.SvgElement_MovePropertyChanged(sender, e);
                    child = child.Next;
                }

                return;
            }

            if (IsTool)
                return;
        }

        /// <summary>
        /// @brief 处理橡皮消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SvgElement_EraseEventHandler(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// @brief 处理热点消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SvgElement_HotpointMoveEventHandler(object sender, EventArgs e)
        {
            // A group hands the hot point move to each child; tools return before asking
            // GetOperation.
            if (this.ElementType == SvgElementType.typeGroup)
            {
                SvgElement child = Child;
                while (child != null)
                {
                    child.SvgElement_HotpointMoveEventHandler(sender, e);
                    child = child.Next;
                }

                return;
            }

            if (IsTool)
                return;

            SvgOperation pOper = GetOperation(SvgOperationManager.OperationType.OperationType_HotpointMove);
            if (pOper != null)
            {
                SvgManager.Instance.ReplayInstance.Push(pOper);
                m_lstOper.Add(pOper);
            }
        }

        /// <summary>
        /// @brief 处理翻转消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SvgElement_FlipEventHandler(object sender, EventArgs e)
        {
            // A group hands the flip to each child, each of which records its own flip flags.
            if (this.ElementType == SvgElementType.typeGroup)
            {
                SvgElement child = Child;
                while (child != null)
                {
                    child.SvgElement_FlipEventHandler(sender, e);
                    child = child.Next;
                }

                return;
            }

            if (IsTool)
                return;

            SvgOperation pOper = GetOperation(SvgOperationManager.OperationType.OperationType_Flip);
            if (pOper != null)
            {
                SvgManager.Instance.ReplayInstance.Push(pOper);
                m_lstOper.Add(pOper);
            }
        }
        #endregion Constructors and Destructor

        #region Methods
        /// <summary>
        /// @brief Destructor.
        /// </summary>
        ~SvgElement()
        {
            // Clears this element's own link fields only; neighbours keep any references they
            // hold.
            m_Parent = null;
            m_Child = null;
            m_Next = null;
            m_Previous = null;
        }

        /// <summary>
        /// An ordinary virtual method, unrelated to the finalizer above; it does nothing in this
        /// class.
        /// </summary>
        public virtual void Finialize()
        {

        }

        #region Basic Attribute Get and Set
        /// <summary>
        /// Returns false only when the element has no link target attribute; the constructor adds
        /// one, so for an element built here the result is true.
        /// </summary>
        public virtual bool SetLinkTarget(string target)
        {
            return SetAttributeValue(SvgAttribute.SvgAttributeType.attrXLink_Target, target);
        }

        public virtual string GetLinkTarget()
        {
            return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrXLink_Target);
        }

        /// <summary>
        /// The voice getters and setters work the same way on their own attributes; start and stop
        /// times are stored as the text given, without parsing.
        /// </summary>
        public virtual bool SetVoice(string voice)
        {
            return SetAttributeValue(SvgAttribute.SvgAttributeType.attrXLink_Voice, voice);
        }

        public virtual string GetVoice()
        {
            return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrXLink_Voice);
        }

        public virtual bool SetVoiceStart(string voice)
        {
            return SetAttributeValue(SvgAttribute.SvgAttributeType.attrXLink_Voice_StartTime, voice);
        }

        public virtual string GetVoiceStart()
        {
            return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrXLink_Voice_StartTime);
        }

        public virtual bool SetVoiceStop(string voice)
        {
            return SetAttributeValue(SvgAttribute.SvgAttributeType.attrXLink_Voice_StopTime, voice);
        }

        public virtual string GetVoiceStop()
        {
            return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrXLink_Voice_StopTime);
        }

        #endregion

        /// <summary>
        /// @brief 准备绘画属性
        /// </summary>
        /// <param name="g"></param>
        protected void PrepareTransformAndPainter(Android.Graphics.Canvas g)
        {
            // Saves the canvas state, so every caller must Restore afterwards, as DrawSelectedMark
            // does when bTransform is set. The transform goes to the pivot, rotates, then moves on
            // to the center, so the element turns about (XRotateCenter, YRotateCenter) while its
            // local origin is its center.
            g.Save();

            if (Rotated)
            {
                // With pivot (100,100), center (150,100) and angle 90, the origin lands at the
                // pivot plus (50,0) turned 90 degrees clockwise on screen, that is at (100,150).
                g.Translate(XRotateCenter, YRotateCenter);
                g.Rotate(RotateAngle);
                g.Translate(XCenter - XRotateCenter, YCenter - YRotateCenter);
            }
            else
            {
                g.Translate(XCenter, YCenter);
            }
            // The translation is applied inside the rotated frame, so translating by (10,0) an
            // element rotated 90 degrees moves it 10 down the page.
            if (Translated)
            {
                g.Translate(XTranslateDist, YTranslateDist);
            }

            // Flips come last and mirror about the element's center; with both set the result
            // equals a turn of 180 degrees.
            if (m_bHorizFlipped)
            {
                g.Scale(-1, 1);
            }
            if (m_bVertFlipped)
            {
                g.Scale(1, -1);
            }

            // Maps local (0,0) through the canvas matrix to get the center in the canvas's
            // coordinates, including any transform the canvas already had before Save.
            float[] pts = new float[2];
            pts[0] = pts[1] = 0;

            g.Matrix.MapPoints(pts);
            XRealCenter = pts[0];
            YRealCenter = pts[1];

            // painter is static and shared by every element, so it is reset here before each use
            // rather than keeping settings per element.
            PreparePainter();
        }

        /// <summary>
        /// @brief 准备绘图属性
        /// </summary>
        protected void PreparePainter()
        {
            // After Reset every element draws with round caps and joins, dithering and
            // antialiasing; color, width and style are left for the caller to set.
            painter.Reset();
            painter.StrokeCap = Paint.Cap.Round;
            painter.StrokeJoin = Paint.Join.Round;
            painter.Dither = true;
            painter.AntiAlias = true;
        }

        /// <summary>
        /// @brief Draw shape to graphics object.
        /// </summary>
        /// <param name="g"></param>
        public virtual void DrawShape(Canvas g)
        {
        }

        /// <summary>
        /// @brief 更新包围盒
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public virtual void OnBoundingUpdated(float x, float y, float w, float h, float stroke_width = 0)
        {
            // The box is in local coordinates and grows by half the stroke on each side: a box at
            // (-50,-30) sized 100x60 with stroke 4 becomes (-52,-32) sized 104x64.
            m_rectBounding = new RectangleF(x, y, w, h);
            m_rectBounding.Inflate(stroke_width / 2, stroke_width / 2);

            // Rotate handle for width 100, height 60, stroke 0 and selection pen 2: top-left
            // (-10,-71), size 20x20, so its bottom at -51 is 21 above the box's top edge at -30.
            float xTopLeft = -RotateCircleHeight / 2;
            float yTopLeft = -RotateCircleHeight * 2 - (h + stroke_width + m_nSelPenWidth) / 2;

            m_rectMidtop = new RectangleF(xTopLeft, yTopLeft, RotateCircleHeight, RotateCircleHeight);

            // Stretch handle for the same sizes: top-left (51,31), just beyond the box's
            // bottom-right corner at (50,30).
            xTopLeft = (w + stroke_width + m_nSelPenWidth) / 2;
            yTopLeft = (h + stroke_width + m_nSelPenWidth) / 2;
            m_rectRightbottom = new RectangleF(xTopLeft, yTopLeft, RotateCircleHeight, RotateCircleHeight);

            // Link square for the same sizes: x -50 and y 30 - 26 = 4, so its bottom-left corner
            // sits on the box's bottom-left corner (-50,30).
            xTopLeft = -(w - stroke_width) / 2;
            yTopLeft = (h - stroke_width) / 2;

            m_rectLink = new RectangleF(xTopLeft, yTopLeft - TargetLinkRectangleLen, TargetLinkRectangleLen, TargetLinkRectangleLen);
        }


        /// <summary>
        /// RectangleF holds x, y, width and height while Android's RectF holds left, top, right and
        /// bottom, so (10,20) sized 30x40 becomes RectF(10,20,40,60).
        /// </summary>
        private Android.Graphics.RectF SystemDrawRectF2AndroidRectF(RectangleF rect)
        {
            return new Android.Graphics.RectF(rect.Left,rect.Top,rect.Right,rect.Bottom);
        }

        /// <summary>
        /// @brief 绘制选择框
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bTransform"></param>
        public virtual void DrawSelectedMark(Android.Graphics.Canvas g, bool bTransform)
        {
            // Draws nothing unless Selected. With bTransform the method sets up and later undoes
            // the element's frame itself; without it the canvas must already be in that frame and
            // only the painter is reset.
            if (Selected)
            {
                if (bTransform)
                    PrepareTransformAndPainter(g);
                else
                    PreparePainter();

                // The filled rotate handle appears only when the element is neither playing nor
                // locked and may rotate; it is red while m_bRotateMove is set and green otherwise.
                if (m_bEmbeddedPlaying == false && IsLocked == false)
                {
                    if (m_bCanRotate)
                    {
                        if (m_bRotateMove)
                        {
                            painter.Color = (Android.Graphics.Color.Red);
                        }
                        else
                        {
                            painter.Color = (Android.Graphics.Color.Green);
                        }
                        painter.SetStyle(Android.Graphics.Paint.Style.Fill);
                        System.Drawing.RectangleF rect = new System.Drawing.RectangleF(m_rectMidtop.X, m_rectMidtop.Y, m_rectMidtop.Width, m_rectMidtop.Height);

                        g.DrawOval(SystemDrawRectF2AndroidRectF(rect), painter);
                    }
                }

                // Tools get only a thin black line from the rotate handle down to the box's top
                // and, unless they are a protractor, the stretch circle outline; the canvas is
                // restored here because of the early return.
                if (IsTool)
                {
                    painter.Reset();
                    painter.Color = (Android.Graphics.Color.Black);
                    painter.StrokeWidth = 1;
                    painter.SetStyle(Paint.Style.Stroke);
                    g.DrawLine(m_rectMidtop.X + m_rectMidtop.Width/2, m_rectMidtop.Y+ m_rectMidtop.Height, m_rectMidtop.X + m_rectMidtop.Width/2, -m_rectBounding.Height/2, painter);
                    if (m_bSvgProtractor == false)
                    {
                        g.DrawOval(SystemDrawRectF2AndroidRectF(m_rectRightbottom), painter);
                    }
                    if (bTransform)
                        g.Restore();
                    return;
                }

                if (!m_bEmbeddedPlaying)
                {
                    painter.Reset();
                    // The link icon's top-left corner is at (-24,-24), and SearchPoint treats the
                    // square from -24 to 24 around the center as ppTargetLink.
                    if (Target != null && Target.Length > 0)
                    {
                        if (SvgDoc.ImageLinkTarget != null)
                        {
                            g.DrawBitmap(SvgDoc.ImageLinkTarget, -24, -24, painter);
                        }
                    }

                    if (Voice != null && Voice.Length > 0)
                    {
                        if (SvgDoc.ImageVoice != null)
                        {
                            // The voice icon is placed from the link square's left edge plus
                            // WidthValue minus 48, toward the right side of the box.
                            g.DrawBitmap(SvgDoc.ImageVoice, m_rectLink.Left + WidthValue - 48, m_rectLink.Top - 8, painter);
                        }
                    }

                    // Frame paint: solid red while the rotate center is shown, otherwise red at
                    // alpha 125 out of 255, both 2 units wide.
                    if (m_bShowRotateCenter)
                    {
                        painter.Color = (Android.Graphics.Color.Red);
                        painter.StrokeWidth = (2);
                    }
                    else
                    {
                        painter.SetARGB(125, 255, 0, 0);
                        painter.StrokeWidth = (2);
                    }
                    painter.SetStyle(Paint.Style.Stroke);
                }

                //调整大小
                if (m_bSvgProtractor == false && m_bCanStretch)
                {
                    // While playing, the painter still has the Fill style it got from Reset, so
                    // the stretch circle is filled; otherwise the style set just above makes it an
                    // outline.
                    painter.Color = Android.Graphics.Color.Black;
                    painter.StrokeWidth = 1;
                    g.DrawOval(SystemDrawRectF2AndroidRectF(m_rectRightbottom), painter);
                }

                if (!m_bEmbeddedPlaying)
                {
                    // Canvas.DrawRect takes left, top, right and bottom, so the rectangle's edges
                    // are passed rather than its size.
                    g.DrawRect(m_rectBounding.Left, m_rectBounding.Top, m_rectBounding.Right, m_rectBounding.Bottom, painter);

                    // The short line from the box's top edge up by RotateCircleHeight joins the
                    // frame to the rotate handle, under the same lock and rotate conditions as the
                    // handle.
                    if (IsLocked == false  && m_bCanRotate)
                    {
                        //画出旋转起始线段
                        g.DrawLine( 0,-m_rectBounding.Height / 2,
                            0,-m_rectBounding.Height / 2 - RotateCircleHeight, painter);
                    }
                }

                // Pairs with the Save in PrepareTransformAndPainter.
                if (bTransform)
                    g.Restore();
            }
        }

        /// <summary>
        /// @brief 查找点
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public virtual PointPosition SearchPoint(System.Drawing.PointF point)
        {
            // Works in local coordinates: the point is mapped into the unrotated frame centered on
            // the element and then moved 3 units toward the center on each axis, so local (10,-5)
            // becomes (7,-2).
            PointPosition ret = PointPosition.ppUndefined;
            PointF m_ptBasic = TranslatePointToCenter(point);

            m_ptBasic.X = (m_ptBasic.X > 0 ? m_ptBasic.X - 3 : m_ptBasic.X + 3);
            m_ptBasic.Y = (m_ptBasic.Y > 0 ? m_ptBasic.Y - 3 : m_ptBasic.Y + 3);
            // The select region is the bounding box grown by RotateCircleRadius, 10 units, on
            // every side.
            RectangleF rectBounding = m_rectBounding;
            rectBounding.Inflate(RotateCircleRadius, RotateCircleRadius);
            if (rectBounding.Contains(m_ptBasic))
            {
                ret = PointPosition.ppSelect;
            }

            // A locked element can return ppContextMenu, ppTargetLink or ppVoice, later tests
            // overriding earlier ones, else ppSelect or ppUndefined; the rotate, stretch and pivot
            // handles are not tested, and selection is not required.
            if (IsLocked == true)//只显示锁
            {
                RectangleF rectContextMenu;
                // Context menu square, 18 wide and 20 high, starting 4 left of the stretch handle
                // and 8 above the box's top: for width 100, height 60 and pen 2 it spans x 47 to
                // 65 and y -38 to -18.
                rectContextMenu = new RectangleF(m_rectRightbottom.Left - 4, -m_rectBounding.Height / 2 - 8, 18, RotateCircleHeight);
                if (rectContextMenu.Contains(m_ptBasic))
                {
                    ret = PointPosition.ppContextMenu;
                }

                if (m_ptBasic.X > -24 && m_ptBasic.X < 24 && m_ptBasic.Y > -24 && m_ptBasic.Y < 24)
                {
                    ret = PointPosition.ppTargetLink;
                }

                // The point is shifted left by WidthValue - 40 before testing m_rectLink, which
                // moves the bottom-left square's test region toward the right side of the box; an
                // empty Voice never matches.
                if (m_rectLink.Contains(new PointF(m_ptBasic.X - WidthValue + 40, m_ptBasic.Y)) == true && Voice.Length > 0)
                {
                    ret = PointPosition.ppVoice;
                }

                return ret;
            }
            else
            {
                // An unlocked element tests its handles only when selected; unselected, it can
                // return only ppSelect or ppUndefined.
                if (Selected)
                {
                    RectangleF rectContextMenu = new RectangleF(m_rectRightbottom.Left - 4, -m_rectBounding.Height / 2 - 8, 18, RotateCircleHeight);
                    RectangleF m_rectMidtop2 = m_rectMidtop;
                    RectangleF m_rectRightbottom2 = m_rectRightbottom;
                    RectangleF m_rectBottomRight = m_rectBounding;

                    // Hit areas are enlarged: the rotate handle gains 6 on the left and on the
                    // right and 12 below only, and the stretch handle gains 8 on every side.
                    m_rectMidtop2.X -= 6;
                    m_rectMidtop2.Width += 12;
                    m_rectMidtop2.Height += 12;

                    m_rectRightbottom2.X -= 8;
                    m_rectRightbottom2.Y -= 8;
                    m_rectRightbottom2.Width += 16;
                    m_rectRightbottom2.Height += 16;

                    // A 40x40 square in the box's bottom-right corner: for a box from (-50,-30)
                    // sized 100x60 it spans (10,-10) to (50,30).
                    m_rectBottomRight.X += m_rectBottomRight.Width - RotateCircleHeight * 2;
                    m_rectBottomRight.Y += m_rectBottomRight.Height - RotateCircleHeight * 2;
                    m_rectBottomRight.Width = RotateCircleHeight*2;
                    m_rectBottomRight.Height = RotateCircleHeight * 2;

                    // The first three tests exclude each other, in the order rotate, stretch,
                    // link; a hit on a handle whose action is turned off keeps the earlier result,
                    // usually ppSelect.
                    if (m_rectMidtop2.Contains(m_ptBasic))
                    {
                        if (m_bCanRotate)
                            ret = PointPosition.ppRotate;
                    }
                    else if (m_rectRightbottom2.Contains(m_ptBasic))
                    {
                        if (m_bCanStretch)
                            ret = PointPosition.ppScale;
                    }
                    else if (m_ptBasic.X > -24 && m_ptBasic.X < 24 && m_ptBasic.Y > -24 && m_ptBasic.Y < 24)
                    {
                        ret = PointPosition.ppTargetLink;
                    }

                    // This second chain can override the first: voice, then context menu, then the
                    // rotate center, which is tested on the raw page point against the pivot
                    // within 8 units on both axes rather than in local coordinates.
                    if (m_rectBottomRight.Contains(m_ptBasic) == true && Voice.Length > 0)
                    {
                        ret = PointPosition.ppVoice;
                    }
                    else if (rectContextMenu.Contains(m_ptBasic))
                    {
                        ret = PointPosition.ppContextMenu;
                    }
                    //旋转中心
                    else if (Math.Abs(point.X - XRotateCenter) < 8 &&
                        Math.Abs(point.Y - YRotateCenter) < 8 && m_bCanRotate)
                    {
                        ret = PointPosition.ppRotateCenter;
                    }
                }
            }

            return ret;
        }

        public virtual void CheckPoint(PointF point)
        {
            // Sets Selected from the plain bounding box, without the 3-unit nudge or the
            // RotateCircleRadius margin that SearchPoint uses, so a point SearchPoint reports as
            // ppSelect can leave Selected false here.
            PointF q = TranslatePointToCenter(point);
            Selected = m_rectBounding.Contains(q);
        }

        /// <summary>
        /// @brief x和y两个方向平移
        /// </summary>
        /// <param name="nDx"></param>
        /// <param name="nDy"></param>
        /// <returns></returns>
        public virtual bool SvgPan(float nDx, float nDy)
        {
            // Center and pivot move by the same amount, so the pivot keeps its place relative to
            // the shape; base values and translation are untouched, and a locked element returns
            // false.
            if (Locked)
                return false;

            XCenter += nDx;
            YCenter += nDy;

            XRotateCenter += nDx;
            YRotateCenter += nDy;

            return true;
        }

        public virtual bool SvgPanTo(float xPos, float yPos)
        {
            // The delta is measured from the visible center, which includes the translation:
            // XCenter 100, translated by 10, target 150 gives nDx 40. The result of SvgPan is not
            // passed on, so a locked element returns true without moving.
            float nDx = xPos - (Translated == true ? (XCenter + XTranslateDist) : XCenter);
            float nDy = yPos - (Translated == true ? (YCenter + YTranslateDist) : YCenter);
            SvgPan(nDx, nDy);

            return true;
        }

        /// <summary>
        /// @brief 将初始点设置为原点
        /// </summary>
        /// <returns></returns>
        public virtual bool SvgPanZero(bool bRotated)
        {
            // The pivot's offset is taken against the center as ResetRotateCenter leaves it, after
            // the current rotation and translation have been folded into the position.
            float DrwXCenter = XRotateCenter;
            float DrwYCenter = YRotateCenter;
            ResetRotateCenter();
            DrwXCenter -= XCenter;
            DrwYCenter -= YCenter;
            if (bRotated == false)
            {
                RotateAngle = 0;
                Rotated = false;
            }

            if (Translated)
            {
                XTranslateDist = 0;
                YTranslateDist = 0;
                Translated = false;
            }
            // Half the box diagonal: a 60x80 box has a diagonal of 100, so center and pivot go to
            // (50,50), and a circle of radius 50 around that point holds the box at any angle
            // within non-negative coordinates.
            double dRga = Math.Sqrt(m_rectBounding.Width * m_rectBounding.Width + m_rectBounding.Height * m_rectBounding.Height);
            dRga /= 2;

            XCenter = XRotateCenter = (float)dRga;
            YCenter = YRotateCenter = (float)dRga;

            // The pivot goes back at its saved offset from the new center; this overload of
            // SetRotateCenter also calls SvgEnd.
            SetRotateCenter(new System.Drawing.PointF(DrwXCenter + XCenter, DrwYCenter + YCenter));

            return true;
        }
        /// <summary>
        /// @brief   x和y两个方向平移
        /// </summary>
        /// <param name="nDx"></param>
        /// <param name="nDy"></param>
        /// <returns></returns>
        public virtual bool SvgPan0(float nDx, float nDy)
        {
            // Offsets from the base position instead of adding to the current one, so repeated
            // calls during a drag do not add up: XCenter0 100 with nDx 5 then 8 ends at 108.
            if (Locked)
                return false;

            XCenter = XCenter0 + nDx;
            YCenter = YCenter0 + nDy;

            XRotateCenter = XRotateCenter0 + nDx;
            YRotateCenter = YRotateCenter0 + nDy;

            return true;
        }



        /// <summary>
        /// @brief 伸缩操作
        /// </summary>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        /// <returns></returns>
        public virtual bool SvgScale(float scaleX, float scaleY)
        {
            // SvgScale, SvgStretchInit and SvgStretch0 return true and change nothing in this
            // class; subclasses supply the behaviour.
            return true;
        }

        /// <summary>
        /// @brief 伸缩初始化
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public virtual bool SvgStretchInit(PointF point)
        {
            return true;
        }
        /// <summary>
        /// @brief 伸缩
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public virtual bool SvgStretch(PointF point)
        {
            // The point is stored before the lock test, so m_ptStretchCurrent holds the last
            // requested point even on a locked element, which then returns false.
            m_ptStretchCurrent = point;

            if (Locked)
                return false;

            return true;
        }

        public virtual bool SvgStretch0(double dXref, double dYref)
        {
            return true;
        }

        /// <summary>
        /// @brief 旋转操作
        /// </summary>
        /// <param name="nAngleToRotate"></param>
        /// <returns></returns>
        public virtual bool SvgRotate(float nAngleToRotate)
        {
            // SvgRotate adds to the current angle through SvgAngleRotate, while SvgRotateTo sets
            // an absolute angle through SvgRotateToAngle, which skips the lock test.
            return SvgAngleRotate(nAngleToRotate);
        }

        /// <summary>
        /// @brief 旋转到指定的角度
        /// </summary>
        /// <param name="nAngle"></param>
        /// <returns></returns>
        public virtual bool SvgRotateTo(float nAngle)
        {
            return SvgRotateToAngle(nAngle);
        }

        /// <summary>
        /// @brief 点旋转
        /// </summary>
        /// <param name="ptPrev"></param>
        /// <param name="ptCur"></param>
        /// <returns></returns>
        public virtual bool SvgPointRotate(PointF ptPrev, PointF ptCur)
        {
            if (Locked)
                return false;

            // Both points are taken relative to the pivot; un-rotating both by the same angle
            // leaves the difference of their angles unchanged. Previous (10,0) and current (0,10)
            // give 0 and 90 degrees, so RotateAngle grows by 90.
            PointF ptPrev1 = TranslatePointToRotateCenter(ptPrev);
            PointF ptCur1 = TranslatePointToRotateCenter(ptCur);

            double rAngle = 0;
            rAngle = Math.Atan2((double)(ptPrev1.Y), (double)(ptPrev1.X)) * (180.0 / Math.PI);

            // Crossing the ±180 line of Atan2 gives a step of about 360: previous at 170 and
            // current at -170 add -340, which on screen matches a turn of +20.
            float RotAngle = (float)(Math.Atan2((double)(ptCur1.Y), (double)(ptCur1.X)) * (180.0 / Math.PI) - rAngle);
            RotateAngle += RotAngle;
            // An angle within 0.1 of zero snaps back: Rotated is cleared and ResetRotate folds the
            // position. The test is on the summed angle, so 359.95 does not snap.
            if (RotateAngle < 0.1 && RotateAngle > -0.1)
            {
                Rotated = false;
                ResetRotate();
            }
            else
                Rotated = true;

            return true;
        }


        /// <summary>
        /// @brief 角度旋转
        /// </summary>
        /// <param name="nDiffAngle"></param>
        /// <returns></returns>
        public virtual bool SvgAngleRotate0(float nDiffAngle)
        {
            if (Locked)
                return false;

            // Works from the base angle like SvgPan0 from the base position, so drag steps do not
            // accumulate; the snap threshold is 0.1.
            RotateAngle = RotateAngle0 + nDiffAngle;
            if (RotateAngle < 0.1 && RotateAngle > -0.1)
            {
                Rotated = false;
                ResetRotate();
            }
            else
                Rotated = true;

            return true;
        }

        /// <summary>
        /// @brief 角度旋转
        /// </summary>
        /// <param name="nDiffAngle"></param>
        /// <returns></returns>
        public virtual bool SvgAngleRotate(float nDiffAngle)
        {
            if (Locked)
                return false;

            // Adds to the current angle; the snap threshold here is 0.01, narrower than the 0.1 of
            // SvgAngleRotate0 and SvgPointRotate.
            RotateAngle += nDiffAngle;
            if (RotateAngle < 0.01 && RotateAngle > -0.01)
            {
                Rotated = false;
                ResetRotate();
            }
            else
                Rotated = true;

            return true;
        }

        /// <summary>
        /// @brief 旋转
        /// </summary>
        /// <param name="nDiffAngle"></param>
        /// <returns></returns>
        public virtual bool SvgRotate0(float nDiffAngle)
        {
            // Like SvgAngleRotate0, the angle is the base angle plus the change, so a group's
            // repeated calls while dragging do not add up; SvgEnd commits the base. This method
            // ignores the lock.
            RotateAngle = RotateAngle0 + nDiffAngle;
            if (RotateAngle < 0.01 && RotateAngle > -0.01)
            {
                Rotated = false;
                ResetRotate();
            }
            else Rotated = true;

            return true;
        }

        /// <summary>
        /// @brief 获取旋转角度
        /// </summary>
        /// <returns></returns>
        public virtual float GetSvgRotateAngle(PointF ptPrev, PointF ptCur)
        {
            // The same angle difference SvgPointRotate adds, computed without changing any state.
            PointF ptPrev1 = TranslatePointToRotateCenter(ptPrev);
            PointF ptCur1 = TranslatePointToRotateCenter(ptCur);

            double rAngle = 0;
            rAngle = Math.Atan2((double)(ptPrev1.Y), (double)(ptPrev1.X)) * (180.0 / Math.PI);

            return (float)(Math.Atan2((double)(ptCur1.Y), (double)(ptCur1.X)) * (180.0 / Math.PI) - rAngle);
        }

        /// <summary>
        /// @brief 获取到中心距离的变化
        /// </summary>
        /// <returns></returns>
        public virtual float GetSvgRotateDist(PointF ptPrev, PointF ptCur)
        {
            // Change of distance from the element's center, not the pivot, in local coordinates:
            // moving from local (3,4) to (6,8) gives 10 - 5 = 5.
            PointF ptPrev1 = TranslatePointToCenter(ptPrev);
            PointF ptCur1 = TranslatePointToCenter(ptCur);

            return (float)Math.Sqrt(ptCur1.X * ptCur1.X + ptCur1.Y * ptCur1.Y) - (float)Math.Sqrt(ptPrev1.X * ptPrev1.X + ptPrev1.Y * ptPrev1.Y);
        }

        /// <summary>
        /// @brief 旋转到指定角度
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public virtual bool SvgRotateToAngle(float angle)
        {
            // Sets the angle outright with the 0.1 snap and no lock test.
            RotateAngle = angle;
            if (RotateAngle < 0.1 && RotateAngle > -0.1)
            {
                Rotated = false;
                ResetRotate();
            }
            else
                Rotated = true;

            return true;
        }

        /// <summary>
        /// @brief 根据属性值设置锁定、翻转、旋转和缩放标记
        /// </summary>
        public virtual void FinishEleAttr()
        {
            // Only the value 1 sets a flag; null, "", "0" or text that is not a whole number clear
            // it, since GetAttributeIntValue gives 0 for them. The Is... setters write "1" or
            // null, which round-trips through here.
            if (GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrSpecific_Lock) == 1)
                Locked = true;
            else
                Locked = false;

            if (GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrSpecific_HorizFlip) == 1)
                m_bHorizFlipped = true;
            else
                m_bHorizFlipped = false;

            if (GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrSpecific_VertFlip) == 1)
                m_bVertFlipped = true;
            else
                m_bVertFlipped = false;

            if (GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrSpecific_Rotate1) == 1)
                m_bRotateFlag = true;
            else
                m_bRotateFlag = false;

            if (GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrSpecific_Zoom) == 1)
                m_bZoomFlag = true;
            else
                m_bZoomFlag = false;
        }

        /// <summary>
        /// Returns true and does nothing in this class; GetOperation calls it before taking a
        /// snapshot, and SetRotateCenter calls it by default.
        /// </summary>
        public virtual bool SvgEnd()
        {
            return true;
        }

        public virtual bool SvgCancelEnd()
        {
            // Rebuilds the lock, flip, rotate and zoom flags from the attributes, so a flag field
            // changed without its attribute returns to the attribute's value.
            FinishEleAttr();
            return true;
        }

        /// <summary>
        /// @brief 转换坐标到中心位置
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual PointF TranslatePointToCenterRun(PointF pt)
        {
            float xTmp = 0;
            float yTmp = 0;

            // Subtracts only the center and translation; rotation and pivot are ignored, so on a
            // rotated element the result stays in page orientation: (200,100) with center (150,80)
            // gives (50,20).
            float xDistToCenter = pt.X - XCenter;
            float yDistToCenter = pt.Y - YCenter;

            if (Translated)
            {
                xDistToCenter -= XTranslateDist;
                yDistToCenter -= YTranslateDist;
            }
            xTmp = xDistToCenter;

            yTmp = yDistToCenter;

            return new PointF(xTmp, yTmp);
        }

        public virtual System.Drawing.Point TranslatePointToCenterEx(PointF pt)
        {
            // The int cast truncates toward zero, so -2.7 becomes -2 and 2.7 becomes 2.
            PointF pt1 = TranslatePointToCenter(pt);

            return new Point((int)pt1.X, (int)pt1.Y);
        }

        /// <summary>
        /// @brief 转换坐标到中心位置
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual PointF TranslatePointToCenter(PointF pt)
        {
            float xTmp = 0;
            float yTmp = 0;

            // Inverse of the drawing transform without flips: subtract pivot and translation,
            // un-rotate, then subtract the center's offset from the pivot, giving local
            // coordinates with the center at (0,0).
            float xDistToRotateCenter = pt.X - XRotateCenter;
            float yDistToRotateCenter = pt.Y - YRotateCenter;

            if (Translated)
            {
                xDistToRotateCenter -= XTranslateDist;
                yDistToRotateCenter -= YTranslateDist;
            }

            // The formulas turn by minus RotateAngle, undoing the canvas rotation: with center and
            // pivot at (100,100) and 90 degrees, page (100,130) gives offset (0,30), which becomes
            // (30,0), 30 along the element's own x axis.
            if (Rotated)
            {
                //Rotate around RotateCenter
                double dXOld = (xDistToRotateCenter) * Math.Cos(RotateAngle * Math.PI / 180) + (yDistToRotateCenter) * Math.Sin(RotateAngle * Math.PI / 180);
                double dYOld = (yDistToRotateCenter) * Math.Cos(RotateAngle * Math.PI / 180) - (xDistToRotateCenter) * Math.Sin(RotateAngle * Math.PI / 180);

                //Transfer coordinate to Center
                xTmp = (float)dXOld;
                yTmp = (float)dYOld;

                //Transforme movement
                xTmp -= (XCenter - XRotateCenter);
                yTmp -= (YCenter - YRotateCenter);
            }
            else
            {
                // Unrotated: with center and pivot both at (100,50), page (130,40) gives (30,-10).
                xTmp = xDistToRotateCenter - (XCenter - XRotateCenter);
                yTmp = yDistToRotateCenter - (YCenter - YRotateCenter);
            }
            return new PointF(xTmp, yTmp);
        }

        /// <summary>
        /// @brief 转换坐标到中心位置
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual PointF TranslatePointToCenterRaw(PointF pt)
        {
            float xTmp = 0;
            float yTmp = 0;

            // The same mapping against the base values of pivot, translation, angle and center,
            // while the Rotated and Translated flags are the current ones.
            float xDistToRotateCenter = pt.X - XRotateCenter0;
            float yDistToRotateCenter = pt.Y - YRotateCenter0;

            if (Translated)
            {
                xDistToRotateCenter -= XTranslateDist0;
                yDistToRotateCenter -= YTranslateDist0;
            }

            if (Rotated)
            {
                //Rotate around RotateCenter
                double dXOld = (xDistToRotateCenter) * Math.Cos(RotateAngle0 * Math.PI / 180) + (yDistToRotateCenter) * Math.Sin(RotateAngle0 * Math.PI / 180);
                double dYOld = (yDistToRotateCenter) * Math.Cos(RotateAngle0 * Math.PI / 180) - (xDistToRotateCenter) * Math.Sin(RotateAngle0 * Math.PI / 180);

                //Transfer coordinate to Center
                xTmp = (float)dXOld;
                yTmp = (float)dYOld;

                //Transforme movement
                xTmp -= (XCenter0 - XRotateCenter0);
                yTmp -= (YCenter0 - YRotateCenter0);
            }
            else
            {
                xTmp = xDistToRotateCenter - (XCenter0 - XRotateCenter0);
                yTmp = yDistToRotateCenter - (YCenter0 - YRotateCenter0);
            }
            return new PointF(xTmp, yTmp);
        }

        /// <summary>
        /// @brief 设置旋转中心
        /// </summary>
        /// <param name="pt"></param> 
        /// <param name="bCallSvgEnd"></param>
        public virtual void SetRotateCenter(PointF pt, bool bCallSvgEnd)
        {
            // Moves the pivot without moving the drawing: first the page point where the element's
            // origin lands is found, with the same transform as PrepareTransformAndPainter minus
            // the flips.
            PointF ptOld = new PointF(0, 0);

            Matrix matrix = new Matrix();

            if (Rotated)
            {
                matrix.PreTranslate(XRotateCenter, YRotateCenter);
                matrix.PreRotate(RotateAngle);
                matrix.PreTranslate(XCenter - XRotateCenter, YCenter - YRotateCenter);
            }
            else
            {
                matrix.PreTranslate( XCenter, YCenter);
            }
            if (Translated)
            {
                matrix.PreTranslate(XTranslateDist, YTranslateDist);
            }

            float[] pts = new float[2];
            pts[0] = pts[1] = 0;

            matrix.MapPoints(pts);
            ptOld.X = pts[0];
            ptOld.Y = pts[1];

            // The new pivot becomes both the current and the base value.
            XRotateCenter = XRotateCenter0 = pt.X;
            YRotateCenter = YRotateCenter0 = pt.Y;

            float xTmp, yTmp, xDistToRotateCenter = ptOld.X - XRotateCenter, yDistToRotateCenter = ptOld.Y - YRotateCenter;

            // The origin's offset from the new pivot is un-rotated so that drawing rotates it back
            // to the same place: origin at (110,100), new pivot (100,100), 90 degrees turns offset
            // (10,0) into (0,-10), center (100,90), and drawing turns (0,-10) back into (10,0).
            if (Rotated)
            {
                //Rotate around RotateCenter
                double dXOld = (xDistToRotateCenter) * Math.Cos(RotateAngle * Math.PI / 180) + (yDistToRotateCenter) * Math.Sin(RotateAngle * Math.PI / 180);
                double dYOld = (yDistToRotateCenter) * Math.Cos(RotateAngle * Math.PI / 180) - (xDistToRotateCenter) * Math.Sin(RotateAngle * Math.PI / 180);

                //Transfer coordinate to Center
                xTmp = (float)dXOld;
                yTmp = (float)dYOld;
            }
            else
            {
                xTmp = xDistToRotateCenter;
                yTmp = yDistToRotateCenter;
            }

            xTmp = xTmp + pt.X;
            yTmp = yTmp + pt.Y;

            // The translation is already inside the new center, so it is turned off; the distance
            // fields keep their values but are not applied while Translated is false.
            Translated = false;
            XCenter = XCenter0 = xTmp;
            YCenter = YCenter0 = yTmp;

            // Passing false lets a caller move the pivot without running SvgEnd.
            if (bCallSvgEnd)
                SvgEnd();
        }


        /// <summary>
        /// @brief 设置旋转中心
        /// </summary>
        /// <param name="pt"></param> 
        public virtual void SetRotateCenter(PointF pt)
        {
            // This overload always runs SvgEnd after moving the pivot.
            SetRotateCenter(pt, true);
        }

        /// <summary>
        /// @brief 转换坐标到旋转中心
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual PointF TranslatePointToRotateCenter(PointF pt)
        {
            float xTmp = 0;
            float yTmp = 0;

            // Like TranslatePointToCenter but measured from the pivot, without subtracting the
            // center's offset; SvgPointRotate and GetSvgRotateAngle use it for angles about the
            // pivot.
            float xDistToRotateCenter = pt.X - XRotateCenter;
            float yDistToRotateCenter = pt.Y - YRotateCenter;

            if (Translated)
            {
                xDistToRotateCenter -= XTranslateDist;
                yDistToRotateCenter -= YTranslateDist;
            }

            if (Rotated)
            {
                //Rotate around RotateCenter
                double dXOld = (xDistToRotateCenter) * Math.Cos(RotateAngle * Math.PI / 180) + (yDistToRotateCenter) * Math.Sin(RotateAngle * Math.PI / 180);
                double dYOld = (yDistToRotateCenter) * Math.Cos(RotateAngle * Math.PI / 180) - (xDistToRotateCenter) * Math.Sin(RotateAngle * Math.PI / 180);

                //Transfer coordinate to Center
                xTmp = (float)dXOld;
                yTmp = (float)dYOld;
            }
            else
            {
                xTmp = xDistToRotateCenter;
                yTmp = yDistToRotateCenter;
            }
            return new PointF(xTmp, yTmp);
        }

        /// <summary>
        /// @brief 转换坐标到原始位置
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual PointF TranslatePointToRotateCenter0(PointF pt)
        {
            float xTmp = 0;
            float yTmp = 0;

            // Uses the base values: in the rotated case the result is measured from the base
            // pivot, in the unrotated case from the base center.
            float xDistToRotateCenter = pt.X - XRotateCenter0;
            float yDistToRotateCenter = pt.Y - YRotateCenter0;

            if (Translated)
            {
                xDistToRotateCenter -= XTranslateDist0;
                yDistToRotateCenter -= YTranslateDist0;
            }

            if (Rotated)
            {
                //Rotate around RotateCenter
                double dXOld = (xDistToRotateCenter) * Math.Cos(RotateAngle0 * Math.PI / 180) + (yDistToRotateCenter) * Math.Sin(RotateAngle0 * Math.PI / 180);
                double dYOld = (yDistToRotateCenter) * Math.Cos(RotateAngle0 * Math.PI / 180) - (xDistToRotateCenter) * Math.Sin(RotateAngle0 * Math.PI / 180);

                //Transfer coordinate to Center
                xTmp = (float)dXOld;
                yTmp = (float)dYOld;
            }
            else
            {
                //Transforme movement
                xTmp = xDistToRotateCenter - (XCenter0 - XRotateCenter0);
                yTmp = yDistToRotateCenter - (YCenter0 - YRotateCenter0);
            }
            return new PointF(xTmp, yTmp);
        }

        /// <summary>
        /// @brief 转换坐标到页面中位置
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public PointF TranslatePointToPage(PointF pt)
        {
            // Gives where the element's origin, its center, lands on the page, built as in
            // PrepareTransformAndPainter without flips: unrotated center (100,50) translated by
            // (10,0) gives (110,50).
            Matrix matrix = new Matrix();

            if (Rotated)
            {
                matrix.PreTranslate( XRotateCenter, YRotateCenter);
                matrix.PreRotate(RotateAngle);
                matrix.PreTranslate( XCenter - XRotateCenter, YCenter - YRotateCenter);
            }
            else
            {
                matrix.PreTranslate( XCenter, YCenter);
            }
            if (Translated)
            {
                matrix.PreTranslate(XTranslateDist, YTranslateDist);
            }

            float[] pts = new float[2];
            pts[0] = pts[1] = 0;

            matrix.MapPoints(pts);

            return new PointF(pts[0], pts[1]);
        }

        /// <summary>
        /// @brief 重置旋转中心
        /// </summary>
        public void ResetRotateCenter()
        {
            // Folds rotation and translation into position: the page point of the origin becomes
            // center and pivot, current and base alike. Rotated, RotateAngle and the translation
            // fields are not changed here.
            PointF ptNew = new PointF(0, 0);

            Matrix matrix = new Matrix();

            if (Rotated)
            {
                matrix.PreTranslate(XRotateCenter, YRotateCenter);
                matrix.PreRotate(RotateAngle);
                matrix.PreTranslate(XCenter - XRotateCenter, YCenter - YRotateCenter);
            }
            else
            {
                matrix.PreTranslate(XCenter, YCenter);
            }
            if (Translated)
            {
                matrix.PreTranslate(XTranslateDist, YTranslateDist);
            }

            float[] pts = new float[2];
            pts[0] = pts[1] = 0;

            matrix.MapPoints(pts);

            ptNew.X = pts[0];
            ptNew.Y = pts[1];

            XCenter = XCenter0 = ptNew.X;
            YCenter = YCenter0 = ptNew.Y;

            XRotateCenter = XRotateCenter0 = ptNew.X;
            YRotateCenter = YRotateCenter0 = ptNew.Y;
        }

        /// <summary>
        /// @brief 重置旋转
        /// </summary>
        public virtual void ResetRotate()
        {
            // The angle is cleared before ResetRotateCenter, so that call maps without rotation
            // and the center becomes XCenter plus any translation. The current pivot is then put
            // back, so only the base pivot moves to the center: center (100,50) and pivot (120,50)
            // keep those values while the base pivot becomes (100,50).
            RotateAngle = 0;
            Rotated = false;

            float xTmp = XRotateCenter;
            float yTmp = YRotateCenter;

            ResetRotateCenter();

            XRotateCenter = xTmp;
            YRotateCenter = yTmp;
        }

        /// <summary>
        /// @brief 解析变换数据
        /// </summary>
        /// <param name="sTransform"></param>
        public virtual void ParseTransformData(string sTransform)
        {
            // An empty or all-space string clears the translation and resets the rotation.
            string sDataProc = sTransform;
            bool bTranslateFound = false;
            bool bRotateFound = false;

            sDataProc = sDataProc.Trim();
            if (sDataProc.Length == 0)
            {
                Translated = false;
                XTranslateDist = XTranslateDist0 = 0;
                YTranslateDist = YTranslateDist0 = 0;

                ResetRotate();
                return;
            }
            // Pieces are split on single spaces, so values inside the parentheses must be
            // separated by commas alone: "rotate(30,5,6)" is read, while "rotate(30, 5, 6)" splits
            // into pieces that each lack one of the parentheses and are skipped.
            string[] transforms = sTransform.Split(new char[] { ' ' });
            foreach (string t in transforms)
            {
                string s = t.Trim();
                if (s != "")
                {
                    int lindex = s.IndexOf('(');
                    int rindex = s.IndexOf(')');
                    // lindex > 0 requires a name before '('; the text inside gets one trailing
                    // comma so every value, the last included, ends in one: "30,5,6" becomes
                    // "30,5,6," and "10,20," stays "10,20,".
                    if (lindex > 0 && rindex > lindex)
                    {
                        string sType = s.Substring(0, lindex);
                        sType = sType.Trim();

                        string sValue = s.Substring(lindex + 1, rindex - lindex - 1);
                        sValue = sValue.Trim();
                        sValue = sValue.TrimEnd(new char[] { ',' });
                        sValue += ",";

                        // Names match without regard to case. rotate reads the angle, then the
                        // pivot's x and y, each into the current and base fields; an absent or
                        // empty item keeps the old value, so "rotate(45)" changes only the angle.
                        if (string.Compare(sType, "rotate", true) == 0)
                        {
                            bRotateFound = true;
                            Rotated = true;

                            string sValueItem = "";
                            int e = sValue.IndexOf(',');
                            if (e >= 0)
                            {
                                sValueItem = sValue.Substring(0, e);
                                sValueItem = sValueItem.Trim();
                                if (sValueItem.Length > 0)
                                {
                                    RotateAngle = SvgDoc.ParseFloat(sValueItem, localFormatProvider);
                                    RotateAngle0 = RotateAngle;
                                }

                                sValue = sValue.Substring(e + 1, sValue.Length - e - 1);
                                e = sValue.IndexOf(',');
                                if (e >= 0)
                                {
                                    sValueItem = sValue.Substring(0, e);

                                    sValueItem = sValueItem.Trim();
                                    if (sValueItem.Length > 0)
                                    {
                                        XRotateCenter = SvgDoc.ParseFloat(sValueItem, localFormatProvider);
                                        XRotateCenter0 = XRotateCenter;
                                    }

                                    sValue = sValue.Substring(e + 1, sValue.Length - e - 1);
                                    e = sValue.IndexOf(',');
                                    if (e >= 0)
                                    {
                                        sValueItem = sValue.Substring(0, e);

                                        sValueItem = sValueItem.Trim();
                                        if (sValueItem.Length > 0)
                                        {
                                            YRotateCenter = SvgDoc.ParseFloat(sValueItem, localFormatProvider);
                                            YRotateCenter0 = YRotateCenter;
                                        }
                                    }
                                }
                            }
                        }
                        else if (string.Compare(sType, "translate", true) == 0)
                        {
                            // translate reads x then y into current and base distances, with the
                            // same rule for absent items.
                            bTranslateFound = true;
                            Translated = true;

                            string sValueItem = "";
                            int e = sValue.IndexOf(',');
                            if (e >= 0)
                            {
                                sValueItem = sValue.Substring(0, e);

                                sValueItem = sValueItem.Trim();
                                if (sValueItem.Length > 0)
                                {
                                    // Like rotate, translate parsing sets the current distances
                                    // and the base values written back by SetTransformData.
                                    XTranslateDist = SvgDoc.ParseFloat(sValueItem, localFormatProvider);
                                    XTranslateDist0 = XTranslateDist;
                                }

                                sValue = sValue.Substring(e + 1, sValue.Length - e - 1);
                                e = sValue.IndexOf(',');
                                if (e >= 0)
                                {
                                    sValueItem = sValue.Substring(0, e);

                                    sValueItem = sValueItem.Trim();
                                    if (sValueItem.Length > 0)
                                    {
                                        YTranslateDist = SvgDoc.ParseFloat(sValueItem, localFormatProvider);
                                        YTranslateDist0 = YTranslateDist;
                                    }
                                }
                            }
                        }
                        else if (string.Compare(sType, "scale", true) == 0)
                        {
                        }
                    }
                }
            }
            // A string with no rotate resets the rotation and one with no translate clears the
            // distances, so the string replaces the whole transform state rather than adding to
            // it.
            if (bRotateFound == false)
                ResetRotate();

            if (bTranslateFound == false)
            {
                Translated = false;
                XTranslateDist = XTranslateDist0 = 0;
                YTranslateDist = YTranslateDist0 = 0;
            }
        }

        /// <summary>
        /// @brief 设置变换数据
        /// </summary>
        public virtual void SetTransformData()
        {
            // Writes the base values, not the current ones, with two decimals and the "$"
            // separator of localFormatProvider, translate first: "translate(10$00,0$00)
            // rotate(45$00,100$00,50$00)". The empty piece between the two spaces is skipped by
            // ParseTransformData.
            string sTransform = "";

            if (Translated == true)
            {
                sTransform += string.Format("translate({0},{1})  ", XTranslateDist0.ToString("f2", localFormatProvider), YTranslateDist0.ToString("f2", localFormatProvider));
            }
            if (Rotated == true)
            {
                sTransform += string.Format("rotate({0},{1},{2}) ", RotateAngle0.ToString("f2", localFormatProvider), XRotateCenter0.ToString("f2", localFormatProvider), YRotateCenter0.ToString("f2", localFormatProvider));
            }

            sTransform = sTransform.Trim();

            // With neither flag set the transform attribute becomes "", which ParseTransformData
            // reads as no translation and no rotation.
            Transform = sTransform;
        }

        #endregion

        #region Delegate functions

        //display and undo support
        /// <summary>
        /// @brief 获取可修改属性
        /// </summary>
        /// <returns></returns>
        public virtual string GetModifiableAttributes()
        {
            // Returns "" here; a snapshot stores whatever this returns and Replay hands it to
            // SetModifiableAttributes, which does nothing in this class.
            return "";
        }

        /// <summary>
        /// @brief 设置可修改属性
        /// </summary>
        /// <param name="attrs"></param>
        /// <returns></returns>
        public virtual void SetModifiableAttributes(string attrs)
        {

        }

        //undo, redo and repaly support
        /// <summary>
        /// @brief 获取操作队列
        /// </summary>
        /// <returns></returns>
        public virtual SvgOperation GetOperation(SvgOperationManager.OperationType type)
        {
            // With m_bCanReplay off no record is built, so the event handlers push nothing. In
            // this class only SnapShot and Flip produce records; every other type gives null.
            if (!m_bCanReplay)
                return null;
            switch (type)
            {
                case SvgOperationManager.OperationType.OperationType_SnapShot:
                    // The snapshot record is created before SvgEnd runs, and its attribute text is
                    // taken after.
                    SvgOperationSnapshot pOper0 = new SvgOperationSnapshot(type, this);
                    SvgEnd();
                    pOper0.m_strAttributes = GetModifiableAttributes();
                    return pOper0;
                case SvgOperationManager.OperationType.OperationType_Flip:
                    {
                        SvgOperationFlip pOper = new SvgOperationFlip(type, this);
                        pOper.m_bHorizFlipped = this.m_bHorizFlipped;
                        pOper.m_bVertFlipped = this.m_bVertFlipped;

                        return pOper;
                    }
            }
            return null;
        }
        /// <summary>
        /// @brief 回放
        /// </summary>
        /// <param name="oper"></param>
        public virtual void Replay(SvgOperation oper)
        {
            // Does nothing when m_bCanReplay is off; each case casts oper to its record class, so
            // that class must match operationtype.
            if (!m_bCanReplay)
                return;
            switch(oper.operationtype)
            {
                case SvgOperationManager.OperationType.OperationType_SnapShot:
                    {
                        SvgOperationSnapshot pOper = (SvgOperationSnapshot)oper;
                        SetModifiableAttributes(pOper.m_strAttributes);
                        // The starting position is set only while both values are still 0: it
                        // becomes the top-left of the bounding box around the center, so center
                        // (100,50) with a 40x20 box gives (80,40).
                        if (InitXPos == 0 && InitYPos == 0)
                        {
                            InitXPos = XCenter - m_rectBounding.Width / 2;
                            InitYPos = YCenter - m_rectBounding.Height / 2;
                        }
                    }
                    break;
                case SvgOperationManager.OperationType.OperationType_Create:
                    {
                        // Creation replay clears both flips through the properties, so the flip
                        // attributes are cleared as well.
                        IsHorizFliped = false;
                        IsVertFliped = false;
                    }
                    break;
                case SvgOperationManager.OperationType.OperationType_Move:
                    {
                        SvgOperationMove pOper = (SvgOperationMove)oper;
                        // Moves the visible center to the recorded point through SvgPanTo, so a
                        // locked element does not move.
                        SvgPanTo(pOper.XCenter, pOper.YCenter);
                        break;
                    }
                case SvgOperationManager.OperationType.OperationType_Rotate:
                    {
                        SvgOperationRotate pOper = (SvgOperationRotate)oper;
                        // Rotated and the angle are set directly, then SvgRotateToAngle applies
                        // the 0.1 snap, which may clear Rotated again.
                        Rotated = pOper.Rotated;
                        RotateAngle = pOper.RotateAngle;
                        SvgRotateToAngle(RotateAngle);
                        break;
                    }
                case SvgOperationManager.OperationType.OperationType_Stretch:
                    {
                        SvgOperationStretch pOper = (SvgOperationStretch)oper;
                        // The recorded point is stored and replayed through SvgStretch, which
                        // subclasses implement.
                        m_ptStretchCurrent = pOper.point;
                        SvgStretch(m_ptStretchCurrent);
                        break;
                    }
                case SvgOperationManager.OperationType.OperationType_Erase:
                    break;
                case SvgOperationManager.OperationType.OperationType_Delete:
                    break;
                case SvgOperationManager.OperationType.OperationType_Flip:
                    {
                        SvgOperationFlip pOper = (SvgOperationFlip)oper;
                        // Both flags and their attributes are restored through the properties; the
                        // thread then sleeps 200 ms, which blocks whichever thread runs the
                        // replay.
                        IsHorizFliped = pOper.m_bHorizFlipped;
                        IsVertFliped = pOper.m_bVertFlipped;

                        //for repaly rough mode
                        Thread.Sleep(200);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the position Replay's snapshot case otherwise fills in; a value of (0,0) lets a
        /// later snapshot replay overwrite it.
        /// </summary>
        public void SetInitOperationPostion(float xPos, float yPos)
        {
            InitXPos = xPos;
            InitYPos = yPos;
        }

        /// <summary>
        /// Sets only the current angle and pivot; Rotated and the base values are left alone, so
        /// the angle shows in drawing only when Rotated is already true.
        /// </summary>
        public void SetRotateParameter(float angle, float xRotateCenter, float yRotateCenter)
        {
            RotateAngle = angle;
            XRotateCenter = xRotateCenter;
            YRotateCenter = yRotateCenter;
        }

        /// <summary>
        /// Puts center and pivot, current and base, at the same point; angle and translation are
        /// untouched.
        /// </summary>
        public void ResetCenter(float xCenter, float yCenter)
        {

            XCenter = XCenter0 = xCenter;
            YCenter = YCenter0 = yCenter;

            XRotateCenter = XRotateCenter0 = xCenter;
            YRotateCenter = YRotateCenter0 = yCenter;

        }


        #region mouse Handling
        /// <summary>
        /// These pointer and edit hooks return true and change nothing in this class; subclasses
        /// supply the behaviour.
        /// </summary>
        public virtual bool SvgMoveHotPoint(PointF pt, bool bTranslated = false)
        {
            return true;
        }

        public virtual bool SvgReleaseHotPoint()
        {
            return true;
        }


        /// <summary>
        /// @brief 鼠标按下
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual bool SvgDown(System.Drawing.Point pt)
        {
            return true;
        }

        /// <summary>
        /// @brief 鼠标弹起
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual bool SvgUp(System.Drawing.Point pt)
        {
            return true;
        }

        /// <summary>
        /// @brief 鼠标移动
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual bool SvgMove(System.Drawing.Point pt)
        {

            return true;
        }

        /// <summary>
        /// @brief 鼠标双击
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public virtual bool SvgDoubleClick(System.Drawing.Point pt)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// @brief 删除
        /// </summary>
        /// <returns></returns>
        public virtual bool SvgDelete()
        {
            return true;
        }

        /// <summary>
        /// @brief 粘贴
        /// </summary>
        /// <returns></returns>
        public virtual bool SvgPaste(System.Drawing.Point pt)
        {
            return true;
        }
        /// <summary>
        /// @brief 更新属性
        /// </summary>
        public virtual void SvgUpdateAttribute()
        {

        }

        public virtual void CleanupAttribute()
        {

        }
        #endregion

        #region Private members

        /// <summary>
        /// Static, so one value is shared by every element.
        /// </summary>
        public static float m_nXDiff = 0;
        /// <summary>
        /// Cloned from the current culture's number format when the class is first used, so later
        /// culture changes do not reach it; each constructor then sets its decimal separator to
        /// "$".
        /// </summary>
        public static NumberFormatInfo localFormatProvider = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
        /// <summary>
        /// What separates the numbers of a points list: commas or white space.
        /// </summary>
        protected static readonly char[] PointsSeparators = { ',', ' ', '\t', '\r', '\n' };
        /// <summary>
        /// One Paint object serves every element; PreparePainter resets it at the start of each
        /// element's drawing.
        /// </summary>
        protected static Paint painter = new Paint();
        /// <summary>
        /// m_bRotateFlag and m_bZoomFlag mirror the Rotate1 and Zoom attributes: FinishEleAttr
        /// reads them from the attributes, and IsRotate and IsZoom write both.
        /// </summary>
        private bool m_bRotateFlag=false;
        private bool m_bZoomFlag = false;
        /// <summary>
        /// Guid.Empty means nothing is cached yet; the GUID getter fills it and its setter clears
        /// it.
        /// </summary>
        private System.Guid guidSelf = System.Guid.Empty;


        [ReadOnly(true), DisplayName("是否是工具"), DescriptionAttribute("是否是工具"), CategoryAttribute("通用")]
        public bool IsTool
        {
            // Read by GetXML, the event handlers and DrawSelectedMark to leave tools out of output
            // and replay and to draw their reduced mark.
            get { return m_bIsTool; }
            set { m_bIsTool = value; }
        }

        [DisplayName("是否缩放"), DescriptionAttribute("是否缩放"), CategoryAttribute("通用")]
        public bool IsZoom
        {
            get { return m_bZoomFlag; }
            // true writes "1" and false writes null, the two values FinishEleAttr tells apart.
            set { m_bZoomFlag = value;
                if (m_bZoomFlag == true)
                {
                    this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Zoom, "1");
                }
                else
                {
                    this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Zoom, null);
                }
            }
        }

        [DisplayName("是否旋转"), DescriptionAttribute("是否旋转"), CategoryAttribute("通用")]
        public bool IsRotate
        {
            get { return m_bRotateFlag; }
            set
            {
                m_bRotateFlag = value;
                if (m_bRotateFlag == true)
                {
                    this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Rotate1, "1");
                }
                else
                {
                    this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Rotate1, null);
                }
            }
        }

        /// <summary>
        /// @brief Defines the 是否锁定
        /// </summary>
        [DescriptionAttribute("是否锁定")]
        [DisplayName("是否锁定")]
        [CategoryAttribute("通用")]
        public bool IsLocked
        {
            get
            {
                return Locked;
            }
            set
            {
                // The field and the attribute change together; a locked element refuses SvgPan,
                // SvgStretch and most rotations and gets the reduced hit test in SearchPoint.
                Locked = value;
                if (Locked == true)
                {
                    this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Lock,"1");
                }
                else
                {
                    this.SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Lock,null);
                }
            }
        }

        [DescriptionAttribute("是否水平翻转")]
        [DisplayName("是否水平翻转")]
        [CategoryAttribute("通用")]
        public bool IsHorizFliped
        {
            get
            {
                return m_bHorizFlipped;
            }
            set
            {
                // Flag and attribute change together; PrepareTransformAndPainter mirrors
                // horizontally about the center while the flag is set.
                m_bHorizFlipped = value;
                if (m_bHorizFlipped == true)
                    SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_HorizFlip, "1");
                else
                    SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_HorizFlip, null);

            }
        }

        [DescriptionAttribute("是否垂直翻转")]
        [DisplayName("是否垂直翻转")]
        [CategoryAttribute("通用")]
        public bool IsVertFliped
        {
            get
            {
                return m_bVertFlipped;
            }
            set
            {
                // Flag and attribute change together; PrepareTransformAndPainter mirrors
                // vertically about the center while the flag is set.
                m_bVertFlipped = value;
                if (m_bVertFlipped == true)
                    SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_VertFlip, "1");
                else
                    SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_VertFlip, null);
            }
        }


        /// <summary>
        /// @brief Defines the 显示顺序属性
        /// </summary>
        [DescriptionAttribute("显示顺序")]
        [DisplayName("显示顺序")]
        [CategoryAttribute("显示")]
        public int OrderOfShow
        {
            // The attribute holds the int given to the setter, read back through ToString and
            // Convert.ToInt32; m_nOrderOfShow is updated only by the setter.
            get
            {
                return GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrProperty_OrderOfShow);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrProperty_OrderOfShow, value);
                m_nOrderOfShow = value;
            }
        }

        /// <summary>
        /// @brief Defines the 显示模式属性
        /// </summary>
        [DescriptionAttribute("显示模式")]
        [DisplayName("显示模式")]
        [CategoryAttribute("显示")]
        public SvgAttribute.SpecialShowMode ShowMode
        {
            get
            {
                // Stored as an int; an attribute holding something that is not a whole number
                // reads as mode 0.
                return (SvgAttribute.SpecialShowMode)GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrProperty_SpecialShowMode);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrProperty_SpecialShowMode, (int)value);
                m_nSpecialShowMode = value;
            }
        }

        /// <summary>
        /// @brief Defines the 聚光灯属性
        /// </summary>
        [BrowsableAttribute(false)] 
        [CategoryAttribute("Propery")]
        [DescriptionAttribute("Show SpotLight")]
        public bool ShowSpotLight
        {
            get
            {
                // This and the page attributes below are not among those the constructor adds, so
                // unless a subclass adds them the setter stores nothing and the getter gives
                // false.
                int page = GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrPageShowSpotLight); ;
                return page != 0;
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrPageShowSpotLight, value ? 1 : 0);
            }
        }

        /// <summary>
        /// @brief Defines the 窗帘属性
        /// </summary>
        [BrowsableAttribute(false)]
        [CategoryAttribute("Propery")]
        [DescriptionAttribute("Show ScreenShade")]
        public bool ShowScreenShade
        {
            get
            {
                int page = GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrPageShowScreenShade);
                return page != 0;
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrPageShowScreenShade, value ? 1 : 0);
            }
        }

        /// <summary>
        /// @brief Defines the 自主研习版块属性
        /// </summary>
        [BrowsableAttribute(false)]
        [CategoryAttribute("Propery")]
        [DescriptionAttribute("Show SelfResearch")]
        public bool ShowSelfResearch
        {
            get
            {
                int page = GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrPageShowSelfResearch);
                return page != 0;
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrPageShowSelfResearch, value ? 1 : 0);
            }
        }

        /// <summary>
        /// @brief Defines the 合作研习版块属性
        /// </summary>
        [BrowsableAttribute(false)]
        [CategoryAttribute("Propery")]
        [DescriptionAttribute("Show CoResearch")]
        public bool ShowCoResearch
        {
            get
            {
                int page = GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrPageShowCoResearch);
                return page != 0;
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrPageShowCoResearch, value ? 1 : 0);
            }
        }

        /// <summary>
        /// @brief Defines the 是否是今日速览属性
        /// </summary>
        [BrowsableAttribute(false)]
        [CategoryAttribute("Propery")]
        [DescriptionAttribute("Whether the Document is SummaryToday")]
        public bool IsSummaryToday
        {
            get
            {
                int page = GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrPageIsSummaryToday);
                return page != 0;
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrPageIsSummaryToday, value ? 1 : 0);
            }
        }

        /// <summary>
        /// @brief Defines the 是否是今日作业属性
        /// </summary>
        [BrowsableAttribute(false)]
        [CategoryAttribute("Propery")]
        [DescriptionAttribute("Whether the Document is AssignmentToday")]
        public bool IsAssignmentToday
        {
            get
            {
                int page = GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrPageIsAssignmentToday);
                return page != 0;
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrPageIsAssignmentToday, value ? 1 : 0);
            }
        }

        /// <summary>
        /// @brief Defines the 是否是今日导读属性
        /// </summary>
        [BrowsableAttribute(false)]
        [CategoryAttribute("Propery")]
        [DescriptionAttribute("Whether the Document is GuideToday")]
        public bool IsGuideToday
        {
            get
            {
                int page = GetAttributeIntValue(SvgAttribute.SvgAttributeType.attrPageIsGuideToday);
                return page != 0;
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrPageIsGuideToday, value ? 1 : 0);
            }
        }

        /// <summary>
        /// @brief Defines the transform attribute.
        /// </summary>
        [DescriptionAttribute("Transform of the element. A value of specify how to transform the element.")]
        [CategoryAttribute("(Specific)")]
        [BrowsableAttribute(false)]
        public string Transform
        {
            get
            {
                // Holds the raw transform text that ParseTransformData reads and SetTransformData
                // writes.
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrSpecific_Transform);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrSpecific_Transform, value);
            }
        }

        /// <summary>
        /// @brief Defines the 连接目标属性
        /// </summary>
        [DescriptionAttribute("链接对象文件的路径")]
        [DisplayName("链接对象")]
        [CategoryAttribute("(链接对象)")]
        public string Target
        {
            get
            {
                // "" when unset; DrawSelectedMark tests its length to decide whether to draw the
                // link icon.
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrXLink_Target);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrXLink_Target, value);
            }
        }

        /// <summary>
        /// @brief Defines the 链接声音属性
        /// </summary>
        [DescriptionAttribute("链接声音文件的路径")]
        [DisplayName("链接声音")]
        [CategoryAttribute("(链接声音)")]
        public string Voice
        {
            get
            {
                // "" when unset; DrawSelectedMark and SearchPoint test its length for the voice
                // icon and the ppVoice hit.
                return GetAttributeStringValue(SvgAttribute.SvgAttributeType.attrXLink_Voice);
            }
            set
            {
                SetAttributeValue(SvgAttribute.SvgAttributeType.attrXLink_Voice, value);
            }
        }

        #endregion
    }
}
