/*
 * Runs a whole conversion from command-line arguments inside the constructor. It merges the object
 * and scenery writers' format info into three lists and sends log events to the console. It then
 * parses the arguments into fields and converts each input file in turn. For each file it reads a
 * Scenery, applies batch operators, merges in an extra object, and hands the result to the object
 * writer or the scenery writer, chosen by output format. The fields set by ParseArguments and
 * GetInputFiles are read by every later step.
 */
using EvviRex.Interfaces.Events;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Object.Processor;
using EvviRex.Texture.Writer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace EvviRex.ModelConverterX
{
    public class CommandLineConverter : IReceiveEventLogMessages
    {
        /// <summary>
        /// Set by ParseArguments, where the string fields start as empty strings, meaning the
        /// option was not given; _mergeLod stays -1 unless -mergeLod is passed.
        /// </summary>
        string _inputFile;
        string _outputFile;
        ShortFormat _outputFormat;
        string _batchFile;
        string _mergeFile;
        int _mergeLod;

        readonly IAllObjectReader _allReader;
        readonly IAllObjectWriter _allObjectWriter;
        readonly IAllSceneryWriter _allSceneryWriter;
        readonly ITextureCache _textureCache;

        /// <summary>
        /// These lists are read by index: entry i of each one belongs to the same format, which
        /// GetExtension and PrintUsage rely on.
        /// </summary>
        List<string> _descriptions;
        List<ShortFormat> _shortFormats;
        List<string> _extensions;

        private BatchConverterXmlSerializer _mbcSerializer;

        /// <summary>
        /// Set by GetInputFiles; when true, the exporters name each output after its source instead
        /// of using the -out file name.
        /// </summary>
        private bool _wildcardMode;

        public void OnEventLogMessages(List<EventLogMessage> logMessages)
        {
            foreach (var message in logMessages)
            {
                // Pads the sender to 20 characters so the message text lines up in a column.
                Console.WriteLine("{0}  {1}{2}", message.Time.ToLongTimeString(), message.Sender.PadRight(20), message.Message);
            }
        }

        public CommandLineConverter(string[] args, IAllObjectReader allReader,
            IAllObjectWriter allObjectWriter, IAllSceneryWriter allSceneryWriter,
            IReaderWriterInfo objectWriterInfo, IReaderWriterInfo sceneryWriterInfo, ITextureCache textureCache)
        {
            _allReader = allReader;
            _allObjectWriter = allObjectWriter;
            _allSceneryWriter = allSceneryWriter;
            _textureCache = textureCache;
            _mergeLod = -1;
            ConstructSerializer(textureCache);
            // Must run before parsing, because -format is checked against _shortFormats and
            // PrintUsage prints these lists.
            FillInfoLists(objectWriterInfo, sceneryWriterInfo);
            // Registered before any reading or writing, so log messages from readers and writers
            // reach the console.
            EventDistributor.Instance.RegisterComponent(this);

            Console.WriteLine();
            Console.WriteLine("ModelConverterX command line conversion mode");
            Console.WriteLine();
            // A run must contain at least one of -format, -batch or -help.
            if (!ContainsMinimumArguments(args))
            {
                Console.WriteLine("Required arguments are missing, you need to have either -format or -batch");
                PrintUsage();
                return;
            }

            if (ParseArguments(args))
            {
                foreach (var file in GetInputFiles())
                {
                    ConvertObject(file);
                }
            }
        }

        public static void Close()
        {
            Console.WriteLine();
        }

        private string[] GetInputFiles()
        {
            // Example: "C:\in\*.mdl" becomes mask "*.mdl" in "C:\in"; a bare "*.mdl" has an empty
            // directory part, so the current directory is searched.
            if (_inputFile.Contains('*'))
            {
                _wildcardMode = true;
                var fileMask = Path.GetFileName(_inputFile);
                var directoryPath = Path.GetDirectoryName(_inputFile);
                if (string.IsNullOrEmpty(directoryPath))
                {
                    directoryPath = Directory.GetCurrentDirectory();
                }
                return Directory.GetFiles(directoryPath, fileMask);
            }
            else
            {
                _wildcardMode = false;
                // Without a '*', the input is used as one file, which ParseArguments has already
                // checked exists.
                return new string[] { _inputFile };
            }
        }

        private void FillInfoLists(IReaderWriterInfo objectWriterInfo, IReaderWriterInfo sceneryWriterInfo)
        {
            _descriptions = objectWriterInfo.GetDescriptions();
            // AddRange appends the scenery writer's entries after the object writer's; all three
            // lists are appended in the same order, so their indexes stay aligned.
            _descriptions.AddRange(sceneryWriterInfo.GetDescriptions());
            _shortFormats = objectWriterInfo.GetShortFormats();
            _shortFormats.AddRange(sceneryWriterInfo.GetShortFormats());
            _extensions = objectWriterInfo.GetExtensions();
            _extensions.AddRange(sceneryWriterInfo.GetExtensions());
        }

        private void ConstructSerializer(ITextureCache textureCache)
        {
            _mbcSerializer = new BatchConverterXmlSerializer(new BatchOperatorFactory(textureCache, new AllTextureWriter(), null));
        }

        private void ConvertObject(string filename)
        {
            // The as-cast yields null both when the reader fails and when it returns something
            // other than a Scenery.
            var scenery = _allReader.ReadObject(filename) as Scenery;
            if (scenery == null)
                return; // the reader has logged why
            ApplyBatchOperators(scenery);
            MergeObjects(scenery);

            // Checked against the object writer first, so a format that both writers list is
            // written per object.
            if (_allObjectWriter.GetShortFormats().Contains(_outputFormat))
            {
                ExportObjects(scenery);
            }
            else if (_allSceneryWriter.GetShortFormats().Contains(_outputFormat))
            {
                ExportScenery(scenery);
            }
        }

        private void ExportScenery(Scenery scenery)
        {
            var outputDirectory = Path.GetDirectoryName(_outputFile);
            if (string.IsNullOrEmpty(outputDirectory))
            {
                outputDirectory = Directory.GetCurrentDirectory();
            }
            var outputFile = Path.GetFileName(_outputFile);
            if (_wildcardMode)
            {
                // In wildcard mode the -out name would be the same for every input, so the scenery
                // is named after its own source file instead.
                outputFile = Path.ChangeExtension(Path.GetFileNameWithoutExtension(scenery.Path), GetExtension());
            }
            outputFile = Path.Combine(outputDirectory, outputFile);
            _allSceneryWriter.Write(scenery, outputFile, _outputFormat, false);
        }

        private void ExportObjects(Scenery scenery)
        {
            var outputDirectory = Path.GetDirectoryName(_outputFile);
            if (string.IsNullOrEmpty(outputDirectory))
            {
                outputDirectory = Directory.GetCurrentDirectory();
            }
            foreach (var objectModel in scenery.ObjectModelList)
            {
                var outputFile = Path.GetFileName(_outputFile);
                // With several objects, or several input files, one fixed -out name would be
                // overwritten, so each object is named from GetCleanedObjectName plus the format's
                // extension.
                if (scenery.ObjectModelList.Count > 1 || _wildcardMode)
                {
                    outputFile = Path.ChangeExtension(objectModel.GetCleanedObjectName(), GetExtension());
                }
                outputFile = Path.Combine(outputDirectory, outputFile);
                _allObjectWriter.Write(objectModel, outputFile, _outputFormat, false);
            }
        }

        protected virtual BatchConverter GetBatchConverter()
        {
            var batchConverter = new BatchConverter(_textureCache);
            // This runs once per input file, because ConvertObject calls ApplyBatchOperators for
            // each file.
            _mbcSerializer.Load(_batchFile, batchConverter);

            return batchConverter;
        }

        private void MergeObjects(Scenery scenery)
        {
            if (String.IsNullOrEmpty(_mergeFile))
                return;

            // The direct cast lets null through, and the next line returns early on it.
            var mergeScenery = (Scenery)_allReader.ReadObject(_mergeFile);
            if (mergeScenery == null)
                return;

            foreach (var objectModel in scenery.ObjectModelList)
            {
                // The active object of the merge file is merged into every object of the loaded
                // scenery, using the LOD given by -mergeLod or -1.
                ObjectMerger.MergeObjects(objectModel, mergeScenery.ActiveObjectModel, _mergeLod, null, false, NodeRepresentation.None);
            }
        }

        /// <summary>
        /// Applies batch operators to the loaded scenery/objects.
        /// </summary>
        /// <param name="scenery">The scenery object</param>
        private void ApplyBatchOperators(Scenery scenery)
        {
            if (_batchFile != string.Empty)
            {
                var batchConverter = GetBatchConverter();

                // The list is copied first, so operators can change scenery.ObjectModelList
                // without breaking this loop.
                foreach (var objectModel in scenery.ObjectModelList.ToList())
                {
                    // Every operator runs on an object before the next object is handled, in the
                    // order the batch file lists them.
                    foreach (var batchOperator in batchConverter.Operators)
                    {
                        batchOperator.Perform(objectModel, scenery);
                    }
                }
            }
        }

        private bool ParseArguments(string[] args)
        {
            // -help only counts as the first argument; in a later position it falls through to the
            // default case as an unknown argument.
            if (args[0] == "-help")
            {
                PrintUsage();
                return false;
            }

            // A path with '*' skips the existence check, because it is expanded later by
            // GetInputFiles.
            if ((!File.Exists(args[0])) && !args[0].Contains('*'))
            {
                Console.WriteLine("File {0} does not exist", args[0]);
                return false;
            }
            _inputFile = args[0];

            _batchFile = string.Empty;
            _mergeFile = string.Empty;
            _outputFile = string.Empty;
            _outputFormat = ShortFormat.Unknown;

            for (var i = 1; i < args.Length; i++)
            {
                switch (args[i])
                {
                    // The when guard applies to all five flags. It catches a value flag that is
                    // the last argument, before the cases below read args[i + 1] past the end of
                    // the array. This case must stay above them.
                    case "-batch" or "-mergeLod" or "-merge" or "-out" or "-format" when i + 1 == args.Length:
                        {
                            Console.WriteLine("Argument {0} needs a value", args[i]);
                            PrintUsage();
                            return false;
                        }
                    case "-batch":
                        {
                            if (File.Exists(args[i + 1]))
                            {
                                _batchFile = args[i + 1];
                                // Skips the value that was just consumed, so the loop continues at
                                // the next flag.
                                i++;
                                break;
                            }

                            Console.WriteLine("File {0} does not exist", args[i + 1]);
                            return false;
                        }
                    case "-mergeLod":
                        {
                            // Convert.ToInt32 parses the text in the current culture and throws,
                            // rather than returning false, if it is not a number.
                            _mergeLod = Convert.ToInt32(args[i + 1]);
                            i++;
                            break;
                        }
                    case "-merge":
                        {
                            if (File.Exists(args[i + 1]))
                            {
                                _mergeFile = args[i + 1];
                                i++;
                                break;
                            }

                            Console.WriteLine("File {0} does not exist", args[i + 1]);
                            return false;
                        }
                    case "-out":
                        {
                            _outputFile = args[i + 1];
                            i++;
                            break;
                        }
                    case "-format":
                        {
                            // Enum.TryParse is case-sensitive here, and it also accepts numeric
                            // strings; only a format that a writer supports is taken.
                            if (Enum.TryParse<ShortFormat>(args[i + 1], out ShortFormat format) && _shortFormats.Contains(format))
                            {
                                _outputFormat = format;
                                i++;
                                break;
                            }

                            Console.WriteLine("{0} is not a supported format", args[i + 1]);
                            return false;
                        }
                    default:
                        {
                            Console.WriteLine("Unknown argument {0}", args[i]);
                            return false;
                        }
                }
            }

            // Example: with no -out and a format whose extension is "ext", "C:\in\a.mdl" becomes
            // "C:\in\a.ext". With a wildcard input, only the directory part of this path is used
            // later.
            if (string.IsNullOrEmpty(_outputFile) && _outputFormat != ShortFormat.Unknown)
            {
                _outputFile = Path.ChangeExtension(_inputFile, GetExtension());
            }

            return true;
        }

        private string GetExtension()
        {
            // Looks up the format's position in _shortFormats and takes the extension at the same
            // index. IndexOf gives -1 for a format that is not in the list.
            return _extensions[_shortFormats.IndexOf(_outputFormat)];
        }

        private void PrintUsage()
        {
            Console.WriteLine();
            Console.WriteLine("Usage: ModelConverter.exe inFile -format FMT [-out outFile] [-batch config]");
            Console.WriteLine();
            Console.WriteLine("inFile:              Path to object to read");
            Console.WriteLine("-format FMT:         Format to be used for the output, see below for");
            Console.WriteLine("                     possible FMT values.");
            Console.WriteLine("-out outFile:        Path of the object to export (optional, defaults");
            Console.WriteLine("                     to input file with extension of format selected).");
            Console.WriteLine("-batch config:       Path of the batch configuration file that specifies");
            Console.WriteLine("                     which batch operations should be run on the object");
            Console.WriteLine("                     before exporting it.");
            Console.WriteLine("-merge file          Path of the file to merge into the object loaded");
            Console.WriteLine("                     by the inFile argument. The LOD value is optional,");
            Console.WriteLine("-mergeLod LOD        and can be used to specify which LOD the merged");
            Console.WriteLine("                     object should get.");
            Console.WriteLine();
            Console.WriteLine("Supported formats:");
            // Prints each format name padded to 20 characters, followed by the description at the
            // same index.
            for (var i = 0; i < _descriptions.Count; i++)
            {
                Console.WriteLine("{0}{1}", _shortFormats[i].ToString().PadRight(20), _descriptions[i]);
            }
        }

        private static bool ContainsMinimumArguments(string[] args)
        {
            // The first check for a command-line run; ParseArguments does the full validation.
            return args.Contains("-format") || args.Contains("-batch") || args.Contains("-help");
        }

        public static bool ContainsArguments(string[] args)
        {
            // Any one of these flags is enough; -mergeLod is not among them.
            return args.Any(arg => arg switch
            {
                "-batch" or "-format" or "-out" or "-help" or "-merge" => true,
                _ => false,
            });
        }
    }
}
