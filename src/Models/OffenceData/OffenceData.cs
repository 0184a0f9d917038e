namespace PrivoRo.Models.OffenceData
{
    /// <summary>The reported item: its kind (CMModules numbering), its id and the user who owns it.</summary>
    public class BlockDataViewModel
    {
        public long ModuleId { get; set; }
        public long ModuleOwnerId { get; set; }
        public int ModuleType { get; set; }
    }
}
