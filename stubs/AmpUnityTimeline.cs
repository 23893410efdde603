// Stand-in for the namespace AmpUnityTimeline: ten timeline-event files in src import it but use
// nothing from it, so it only needs to exist. This placeholder type is never used.
namespace AmpUnityTimeline
{
    internal static class NamespacePlaceholder { }
}
