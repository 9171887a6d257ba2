/*
 * Declares tree links of type T: parent, child, last child and both neighbouring siblings.
 */
namespace SvgLib.Framework.Interface
{
    public interface ISvgContainer<T>
    {
        T Parent { get; set; }	// 父节点

        T Child { get; set; }		// 孩子节点

        T LastChild { get; set; }	// 最后孩子节点

        T Next { get; set; }		// 下一个兄弟节点

        T Previous { get; set; }	// 前一个兄弟节点
    }
}
