/*
 * Exposes one static, non-readonly timestamp string that any code can reassign.
 */
namespace GarleVia
{
    public class UpdatesDetails
    {
        public UpdatesDetails()
        {
        }


        public static string Last_UpdateOn_Date = "18 Aug. 2022 21:12:33:310";
    }
}
