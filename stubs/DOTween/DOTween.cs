// Stand-in for the DOTween plug-in (namespace DG.Tweening): the namespace only, which the code imports but never uses.
namespace DG.Tweening
{
    static class DOTween { }
}
