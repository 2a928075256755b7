using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

namespace FilenameRetrival
{
    public enum SearchType : int
    {
        FILES = 0,
        FOLDERS = 1
    }

    // positions of the command line tags
    public enum DataType : int
    {
        FOLDER_PATH = 0,
        TYPE = 1,
        TYPES = 2,
        OUTPUT = 3,
        OUTPUT_DIR = 4
    }

    // input data retrieved from the command line
    public class InputData
    {
        public SearchType type;
        public string folderPath = string.Empty;
        public List<string> types = new List<string>();
        public string outputXMLFileName = string.Empty;
    }

    // output data that will be put within the XML file
    public class OutputData
    {
        public List<string> names;
    }

    // program class that handles all the scraping and what not
    public class Program
    {
        /* data */
        public static InputData data;
        public static OutputData oData;

        /* debug flag */
        public static bool debug = false;

        private static void Main(string[] args)
        {
            // sets up the data
            bool setupSuccess = Setup(args);
            if (!setupSuccess)
                return;

            // gets the output
            GetOutput();

            // puts it into an XML file
            SpitXMLFile();
        }

        // sets up the input and output data using the command line
        public static bool Setup(string [] args)
        {
            data = new InputData();
            data.types = new List<string>();
            oData = new OutputData();
            oData.names = new List<string>();

            /* when user enters "Help"*/
            if ((args.Count() == 1 && args[0] == "Help") || args.Count() < 2)
            {
                Console.WriteLine("-l   [folder path]       // tag to get folder path");
                Console.WriteLine("-fi                      // to search only files");
                Console.WriteLine("-fo                      // to search only folders");
                Console.WriteLine("-t   [type1, type2, ...] // types to be searched for, e.g.  .txt, .xml");
                Console.WriteLine("-o   [XML file name]     // output XML file name without '.xml' extension");
                return false;
            }
            else
            {
                // tags the user has with what command it responds to
                List<bool> tags = new List<bool>{ true, true, true, true, true, true };

                // makes sure we can use it again in the future
                for (int i = 0; i < tags.Count(); i++) tags[i] = true;

                // sets up input data
                for (int i = 0; i < args.Count(); i ++)
                {
                    string arg = args[i];

                    // gets folder path
                    if (arg == "-l" && tags[(int)DataType.FOLDER_PATH] && (i + 1) < args.Count())
                    {
                        ++i;
                        tags[(int)DataType.FOLDER_PATH] = false;
                        // read under the current directory with or without a leading separator;
                        // a Windows path with a drive is kept whole by Path.Combine
                        data.folderPath = args[i].TrimStart('/', '\\');
                    }

                    // searches for files
                    else if (arg == "-fi" && tags[(int)DataType.TYPE])
                    {
                        tags[(int)DataType.TYPE] = false;
                        data.type = SearchType.FILES;
                    }

                    // searches for folders
                    else if (arg == "-fo" && tags[(int)DataType.TYPE])
                    {
                        tags[(int)DataType.TYPE] = false;
                        data.type = SearchType.FOLDERS;
                    }

                    // gets types if chosed
                    else if (arg == "-t" && tags[(int)DataType.TYPES])
                    {
                        tags[(int)DataType.TYPES] = false;

                        // get next set of arguments if there's some
                        if ((i + 1) < args.Count())
                            while((i + 1) < args.Count() && !args[(i + 1)].Contains("-"))
                            {
                                ++i;
                                data.types.Add(args[i]);
                            }
                    }

                    // get output file name
                    else if (arg == "-o" && tags[(int)DataType.OUTPUT])
                    {
                        tags[(int)DataType.OUTPUT] = false;
                        // A trailing -o with no name leaves outputXMLFileName empty, which later
                        // selects "new".
                        if ((i + 1) < args.Count())
                        {
                            ++i;
                            data.outputXMLFileName = args[i];
                        }
                    }
                }

                return true;
            }
        }

        // gets the names of the matching files or folders
        public static void GetOutput()
        {
            /* getting folder */
            if (data.type == SearchType.FILES)
            {
                /* getting all files */
                List<string> files = Directory.GetFiles(Path.Combine(Directory.GetCurrentDirectory(), data.folderPath)).ToList();

                /* keeps every file when no extensions were given, *
                 * otherwise only those with a matching extension  */

                Console.WriteLine("Finding files...");
                foreach (string s in files)
                {
                    // No -t values means every file is kept.
                    if (data.types.Count() == 0)
                        oData.names.Add(Path.GetFileName(s));

                    /* matches extensions */
                    else if (data.types.Contains(Path.GetExtension(s)))
                    {
                        oData.names.Add(Path.GetFileName(s));
                    }
                }
            }
            else
            {
                /* getting folder */
                List<string> folders = Directory.GetDirectories(Path.Combine(Directory.GetCurrentDirectory(), data.folderPath)).ToList();


                Console.WriteLine("Finding folders...");
                foreach (string s in folders)
                {
                    // GetFileName on a directory path returns the last folder name.
                    oData.names.Add(Path.GetFileName(s));
                }
            }
        }

        // spits out an XML file relative to where the program was opened
        public static void SpitXMLFile()
        {
            /* creating XML file */
            XmlDocument xmlDoc = new XmlDocument();

            /* main element for xml */
            XmlElement mainElement = xmlDoc.CreateElement(string.Empty, (data.type == SearchType.FILES) ? "Files" : "Folders", string.Empty);
            // The root element is named "Files" or "Folders" according to the search type, and
            // each name becomes a "string" child.
            xmlDoc.AppendChild(mainElement);

            /* children elements */
            foreach (string s in oData.names)
            {
                XmlElement child = xmlDoc.CreateElement(string.Empty, "string", string.Empty);
                XmlText textNode = xmlDoc.CreateTextNode(s);
                child.AppendChild(textNode);
                mainElement.AppendChild(child);
            }

            /* output file */
            xmlDoc.Save(Path.Combine(Directory.GetCurrentDirectory(), data.folderPath, (data.outputXMLFileName != string.Empty ? data.outputXMLFileName : "new") + ".xml"));
        }
    }
}
