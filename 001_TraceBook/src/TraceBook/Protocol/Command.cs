namespace TraceBook.Protocol
{
    /// <summary>
    /// 指令
    /// </summary>
    public enum Command
    {
        /// <summary>
        /// Identity
        /// </summary>
        Identity = 0,

        /// <summary>
        /// 退出
        /// </summary>
        Quit = 0x01,

        /// <summary>
        /// 测试连接
        /// </summary>
        Test = 0x02,

        /// <summary>
        /// 打开文件
        /// </summary>
        Open = 0x100000,

        /// <summary>
        /// 创建新文档
        /// </summary>
        New = 0x100001,

        /// <summary>
        /// 换页
        /// </summary>
        PageChange = 0x100002,

        /// <summary>
        /// 元素选取
        /// </summary>
        ElementSelect = 0x100003,

        /// <summary>
        /// 元素更新
        /// </summary>
        ElementUpdate = 0x100004,

        /// <summary>
        /// 元素删除
        /// </summary>
        ElementDelete = 0x100005,

        /// <summary>
        /// 添加图标
        /// </summary>
        ElementSvgImage = 0x100006,

        /// <summary>
        /// 查询是否可以进行数据同步
        /// </summary>
        SyncQuery = 0x100007,

        /// <summary>
        /// 通知主机开始数据同步
        /// </summary>
        SyncBegin = 0x100008,

        /// <summary>
        /// 数据同步结束
        /// </summary>
        SyncEnd = 0x100009,

        /// <summary>
        /// 查询教学终端数据
        /// </summary>
        SelectGuideInfo = 0x10000A,

        /// <summary>
        /// 课程的创建
        /// </summary>
        CreateGuideInfo = 0x10000B,

        /// <summary>
        /// 添加人员信息
        /// </summary>
        AddHumanInfo = 0x10000C,

        /// <summary>
        /// 教学终端状态发生改变
        /// </summary>
        HumanInfoChanged = 0x10000D,

        /// <summary>
        /// 改变终端遥控状态
        /// </summary>
        AlterHumanStatus = 0x10000E,

        /// <summary>
        /// 教学终端状态发生改变
        /// </summary>
        HumanStatuChanged = 0x10000F,

        /// <summary>
        /// 验证终端用户登录
        /// </summary>
        ValidateTerminalUserLogin = 0x100010,

        /// <summary>
        /// 申请关闭指导房间
        /// </summary>
        GuideRoomClosedApply = 0x100011,

        /// <summary>
        /// 通知指导房间已关闭
        /// </summary>
        GuideRoomClosedNotice = 0x100012,

        /// <summary>
        /// Push HumanStatus Sync Datas
        /// </summary>
        PushHumanStatusSyncDatas = 0x100013,

        /// <summary>
        /// Select HumanStatus Sync Datas
        /// </summary>
        SelectHumanStatusSyncDatas = 0x100014,

        /// <summary>
        /// 暂存大数据申请
        /// </summary>
        BigDataApplyTemporaryBuffers = 0x100015,

        /// <summary>
        /// 添加大数据
        /// </summary>
        BigDataAddBuffer = 0x100016,

        /// <summary>
        /// 大数据校验
        /// </summary>
        BigDataBuffersVerification = 0x100017,
    }
}
