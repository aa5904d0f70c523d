// Stand-in for the MoreMountains.Feedbacks namespace: scripts import it but use none of its types.
namespace MoreMountains.Feedbacks
{
}
