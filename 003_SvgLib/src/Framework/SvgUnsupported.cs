/*
 * An element of a type tagged typeUnsupported, whose name is the given name plus ":unsupported".
 */
namespace SvgLib.Framework
{
    public class SvgUnsupported : SvgElement
    {
        public SvgUnsupported(SvgDoc doc, string sName)
            : base(doc)
        {
            ElementName = sName + ":unsupported";
            ElementType = SvgElement.SvgElementType.typeUnsupported;
        }
    }
}
