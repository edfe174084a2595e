/*
 * Settlement info type in Model; it has no members.
 */
namespace Model
{
    public class SettlementInfo
    {
    }
}
