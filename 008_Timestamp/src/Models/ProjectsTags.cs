/*
 * Plain record of three integer IDs that associates a ProjectID with a TagID.
 */
namespace Timestamp.Models;

public class ProjectsTags
{
    public int ID {  get; set; }
    public int ProjectID { get; set; }
    public int TagID { get; set; }
}
