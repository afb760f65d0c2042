/*
 * Exposes a build branch type that is fixed to "Release" for every instance.
 */
namespace Beehive.Models
{
    public class BuildBranch
    {
        public string Type => "Release";
    }
}
