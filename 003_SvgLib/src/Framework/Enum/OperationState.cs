namespace SvgLib.Framework.Enum
{
    /// <summary>
    ///  各种操作
    /// </summary>
    public enum OperationState
    {
        /// <summary>
        /// Each value is pinned explicitly, so new tools must take new numbers at the end and
        /// existing ones must not be renumbered.
        /// </summary>
        STATE_IDLE = 0,
        // 空闲

        STATE_MOUSE = 1,
        // 鼠标点击

        STATE_ERASER = 2,				// 擦除
        STATE_LINE = 3,					// 直线
        STATE_DOT_LINE = 4,				// 虚线
        STATE_ARROW_LINE = 5,			// 带箭头的直线
        STATE_BRUSH_LINE = 6,			// 画笔
        STATE_RECT = 7,					// 矩形
        STATE_TRAPEZIA = 8,				// 梯形
        STATE_TRAPEZIA_EQUILATERAL = 9,	// 等腰梯形
        STATE_PARALLELOGRAM = 10,			// 平行四边形
        STATE_RIGHT_ANGLED_TRIANGLE = 11,	// 直角三角形
        STATE_CIRCLE = 12,					// 圆
        STATE_ELLIPSE = 13,				// 椭圆
        STATE_POLYGON = 14,				// 闭合多边形
        STATE_POLYLINE = 15,				// 非闭合多边形
        STATE_MODEPOLYLINE = 16,			// 模式多边形

        STATE_TEXT = 17,					// 文字
        STATE_RULER = 18,					// 尺子
        STATE_TRIANGLE = 19,				// 三角板
        STATE_MATHTOOLS_PROTRACTOR = 20,	// 数学工具，量角器

        STATE_3D_CUBE_TRAPEZOID = 21,		// 3D立方体-梯形
        STATE_3D_CUBE_SQUARE = 22,			// 3D立方体-正方形
        STATE_3D_CUBE_RECT = 23,			// 3D立方体-长方形
        STATE_3D_CUBE_TAPER = 24,			// 3D立方体-圆锥
        STATE_3D_CUBE_CIRCLE = 25,			// 3D立方体-圆柱

        STATE_PHYSICS_MECHNAICS_GROOVE = 26, // 物理-力学-凹槽
        STATE_PHYSICS_MECHNAICS_ELLIPSE_GROOVE = 27, // 物理-力学-椭圆凹槽
        STATE_PHYSICS_MECHNAICS_FLOOR = 28, // 物理-力学-地板
        STATE_PHYSICS_MECHNAICS_SLOPE = 29, // 物理-力学-斜坡
        STATE_PHYSICS_MECHANICS_BEVEL = 30, // 物理-力学-斜面
        STATE_PHYSICS_MECHANICS_BELT =31, // 物理-力学-传送带
        STATE_PHYSICS_MECHNAICS_FORCE= 32, // 物理-力学-力
        STATE_PHYSICS_MECHNAICS_HOOKCODE= 33, // 物理-力学-绳子
        STATE_PHYSICS_MECHNAICS_PULLEYBLOCK = 34, // 物理-力学-滑轮
        STATE_PHYSICS_MECHNAICS_PULLEYBLOCK2 = 35, // 物理-力学-动滑轮
        STATE_PHYSICS_MECHNAICS_PULLEYBLOCK3 = 36, // 物理-力学-组合滑轮
        STATE_PHYSICS_MECHANICS_GLOBULE =37, // 物理-力学-小球
        STATE_PHYSICS_MECHANICS_BLOCK = 38, // 物理-力学-物块
        STATE_PHYSICS_MECHANICS_STICK = 39, // 物理-力学-木板
        STATE_PHYSICS_MECHANICS_LEVER = 40, // 物理-力学-杠杆
        STATE_PHYSICS_MECHANICS_CALIPER = 41, // 物理-力学-游标卡尺
        STATE_PHYSICS_MECHNAICS_DISTANCE= 42, // 物理-力学-距离
        STATE_PHYSICS_MECHNAICS_SPRING =43, // 物理-力学-弹簧
        STATE_PHYSICS_MECHANICS_CALIBRATIONREADER = 44, // 物理-力学-刻度尺
        STATE_PHYSICS_MECHANICS_FLUTE = 45, // 物理-力学-长笛
        STATE_PHYSICS_MECHANICS_DOLLY = 46, // 物理-力学-小车

        STATE_PHYSICS_OPTICAL_CONCAVE =47, // 物理-光学-凹面镜
        STATE_PHYSICS_OPTICAL_CONCAVE2 =48, // 物理-光学-凹透镜
        STATE_PHYSICS_OPTICAL_CONCAVE3 =49, // 物理-光学-平凹凸透镜
        STATE_PHYSICS_OPTICAL_CONVEX = 50, // 物理-光学-凸面镜
        STATE_PHYSICS_OPTICAL_CONVEX2 = 51, // 物理-光学-凸透镜
        STATE_PHYSICS_OPTICAL_CONVEX3 = 52, // 物理-光学-平凸凹透镜
        STATE_PHYSICS_OPTICAL_SUPPORT = 53, // 物理-光学-平面镜
        STATE_PHYSICS_OPTICAL_CANDLE = 54, // 物理-光学-蜡烛

        STATE_PHYSICS_ELECTRICAL_BATTERYLEGEND=55, // 物理-电学-蓄电池
        STATE_PHYSICS_ELECTRICAL_BATTERYLEGEND2=56, // 物理-电学-干电池
        STATE_PHYSICS_ELECTRICAL_BIDIRECTIONALSWITCHLEGEND=57, // 物理-电学-双向开关
        STATE_PHYSICS_ELECTRICAL_SWITCHLEGEND=58, // 物理-电学-单刀开关
        STATE_PHYSICS_ELECTRICAL_LIGHTLEGEND=59, // 物理-电学-灯泡
        STATE_PHYSICS_ELECTRICAL_BELLLEGEND=60, // 物理-电学-电铃
        STATE_PHYSICS_ELECTRICAL_DCMOTORLEGEND=61, // 物理-电学-直流电动机
        STATE_PHYSICS_ELECTRICAL_ACMOTORLEGEND=62, // 物理-电学-交流电动机
        STATE_PHYSICS_ELECTRICAL_RESISTANCELEGEND=63, // 物理-电学-电阻
        STATE_PHYSICS_ELECTRICAL_SLIDINGRESISTANCELEGEND=64, // 物理-电学-滑动变阻器
        STATE_PHYSICS_ELECTRICAL_GROUNDINGLEGEND=65, // 物理-电学-接地
        STATE_PHYSICS_ELECTRICAL_CAPACITORLEGEND=66, // 物理-电学-电容器
        STATE_PHYSICS_ELECTRICAL_TRUMPETLEGEND=67, // 物理-电学-喇叭
        STATE_PHYSICS_ELECTRICAL_AMMETERLEGEND=68, // 物理-电学-电流表
        STATE_PHYSICS_ELECTRICAL_VOLTMETERLEGEND=69, // 物理-电学-电压表

        STATE_SCRAPER=70, // 刮擦
        STATE_FORMULA_TEXT=71, // 公式文字
    }
}
