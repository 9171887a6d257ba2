namespace SvgLib.Framework.Interface
{
    /// <summary>
    /// Has no members, so it only marks a type.
    /// </summary>
    public interface IStretchable
    {
    }
}
