using CalleTia.Services;
using Mapsui.Tiling.Layers;
using System.Collections.Generic;

namespace CalleTia.Configuration
{
    public static class ConfigParam
    {
        public static GlossaryApiResponse GlossaryData { get; set; }

        public static List<string> ImagesPaths { get; set; } = new List<string>();
    }
}
