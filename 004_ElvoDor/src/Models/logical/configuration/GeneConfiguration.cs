/*
 * Holds the generation settings in one static slot that the whole process shares.
 */
using System;

namespace ElvoDor.Models.logical.configuration
{
    public class GeneConfiguration
    {
        // Singleton.
        private static GeneConfiguration _main_instance;

        /// <summary>
        /// Returns null until SetInstance has been called. Each call to SetInstance replaces the
        /// shared instance for every caller.
        /// </summary>
        public static GeneConfiguration GetInstance()
        {
            return (_main_instance);
        }

        public static void SetInstance(GeneConfiguration main_instance )
        {
            _main_instance = main_instance;
        }

        public Boolean AllowUploads { get; set; }
        public Boolean ErasePreviewBeforeGenerating { get; set; }
        public Boolean EraseProductionBeforeGenerating { get; set; }
        public int MaxLevels { get; set; }
    }
}
