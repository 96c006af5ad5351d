/*
 * Entry point that passes the command line to DataExtraction and exits silently when there are no
 * arguments.
 */
using System;
using System.Linq;

namespace OEMDatExtractor
{
    public class Program
    {
        static void Main(string[] args)
        {
            if (args.Count() < 1)
            {
                return;
            }
            DataExtraction dataExtraction = new DataExtraction();
            dataExtraction.Extract(args);
        }
    }
}
