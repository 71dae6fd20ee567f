/*
 * Holds one value named after PostgreSQL's data_directory server setting.
 */
namespace Dralaza.Pos.Entities;

public class DataDirectoryPGSQL
{
   public string data_directory { get; set; }
}
