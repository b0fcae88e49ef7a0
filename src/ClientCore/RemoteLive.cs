namespace Privevex.Noah.ClientCore.RemoteLive
{
}
