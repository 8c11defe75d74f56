/*
 * Holds a badge name and the path of its image.
 */
namespace BriraLio.Models.Home
{
    public class CodeBadge
    {
        public string Name { get; set; }
        public string ImagePath { get; set; }
    }
}
