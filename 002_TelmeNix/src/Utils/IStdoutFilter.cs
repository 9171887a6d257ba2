/*
 * Generic contract: filter tests a value of type T, and handle returns one.
 */
namespace TelmeNix.Utils
{
    public interface IStdoutFilter<T>
    {
        bool filter(T stdout);
        T handle();
    }
}
