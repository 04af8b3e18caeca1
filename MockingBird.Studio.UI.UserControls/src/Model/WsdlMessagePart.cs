/*
 * Declares a model type for a message part; it has no members.
 */
namespace MockingBird.Studio.UI.UserControls.Model
{
    public class WsdlMessagePart
    {
    }
}
