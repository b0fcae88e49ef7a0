namespace Privevex.Noah.ClientCore
{
    public interface IFactory
    {
        void Initialize(object o);
    }
}
