/*
 * Declares a callback taking any object, through which observers receive updates.
 */
namespace DataLayer
{
    public interface IObserver
    {
        void Update(object o);
    }
}
