using System;
using System.IO;




using Ionic.Zip;

namespace IxnoZa.Util
{
     public static class FileHandler
    {
        private const string defaultOldExtension = ".old";
        private const float defaultMaxFileSize = 100f;

        public static void MergeFiles(String firstFile, String secondFile)
        {
            // Appends the whole of secondFile to the end of firstFile; secondFile itself is left
            // in place.
            FileStream firstStream = new FileStream(firstFile, FileMode.Append);
            FileStream secondStream = new FileStream(secondFile, FileMode.Open);

            // Playing it safe with a 1MB buffer for really large files
            Byte[] buf = new Byte[1048576];
            // Copies in 1 MB chunks until Read returns 0.
            int length = secondStream.Read(buf, 0, 1048576);
            while (length != 0)
            {
                firstStream.Write(buf, 0, length);
                length = secondStream.Read(buf, 0, 1048576);
                

            }
            firstStream.Close(); secondStream.Close();
        }

        public static string DatedFileName(string fileName, string fileExtension, DateTime dayDate)
        {
            // Produces the suffix "-yyyy-MM-dd" with zero padding. If fileName ends with the
            // extension, the suffix goes before it; otherwise the extension is appended after the
            // suffix.
            string dateText = "-" + dayDate.Year.ToString("0000") + "-" + dayDate.Month.ToString("00") + "-" + dayDate.Day.ToString("00");
            if (fileName.EndsWith(fileExtension))
                fileName = fileName.Insert(fileName.Length - fileExtension.Length, dateText);
            else
                fileName = fileName.Insert(fileName.Length, dateText + fileExtension); 
 
            return fileName;
        }

        public static bool UnZipDatedFileName(string fileName) {
            string theFileName = fileName;
            string extension = ".zip";
            
            // The ".zip" is removed only to locate the folder; the archive path itself is what
            // gets read.
            if (theFileName.EndsWith(extension))
                theFileName = theFileName.Remove(theFileName.Length - extension.Length, extension.Length);
 
            string dirPath = Directory.GetParent(theFileName).ToString();
 
            // A missing folder is created and the call returns false, since no archive can exist
            // there.
            if (!Directory.Exists(dirPath))
             {
                 Directory.CreateDirectory(dirPath);
                 return false;
             }

             
            if (File.Exists(fileName))
            {
                // The using statement automatically flushes AND CLOSES the stream and calls 
                // IDisposable.Dispose on the stream object.
                using (ZipFile zip1 = ZipFile.Read(fileName))
                {
                    // Existing files with the same names are overwritten without prompting.
                    zip1.ExtractAll(dirPath, ExtractExistingFileAction.OverwriteSilently);
                    zip1.Dispose();
                }

                return true;
            }
                 
             return false;
         }

         public static string DatedFileName(string fileName, string fileExtension)
         {
             return DatedFileName(fileName, fileExtension, System.DateTime.Today);
         }
 
         /// <summary>
         /// Performs verification of the existing files
         /// </summary>
         /// <param name="baseFile">Base name of the file, without timestamp.</param>
         /// <param name="fileExtension">File extension.</param>
         public static void EraseOldDatedFiles(string baseFile, string fileExtension)
         {
             EraseOldDatedFiles(baseFile, fileExtension, 1);
         }

         public static void EraseOldDatedFiles(string baseFile, string fileExtension, Int32 DUS)
         {
             // The minimum age is at least one day.
             if (DUS < 1)
             DUS = 1;
             
             string theBaseFile = baseFile;
             if (theBaseFile.EndsWith(fileExtension))
                 theBaseFile = theBaseFile.Remove(theBaseFile.Length - fileExtension.Length, fileExtension.Length);
 
             string dirPath = Directory.GetParent(theBaseFile).ToString();
 
             if (!Directory.Exists(dirPath))
             {
                 Directory.CreateDirectory(dirPath);
             }
             // The pattern matches files named base*-????-??-??ext, the names DatedFileName
             // produces.
             string fileFilter = theBaseFile.Substring(theBaseFile.LastIndexOfAny(@"\/".ToCharArray()) + 1) + "*-????-??-??" + fileExtension;
 
            // 
            // Get a collection of the full name files from the path specified.
                       
             foreach (string auxFileName in Directory.GetFiles(dirPath, fileFilter))
             {
                 int year, month, day;
                 
                 // The date is read at fixed offsets from the end of the name. With ".log", the
                 // year begins 14 characters from the end, the month 9 and the day 6.
                 if (Int32.TryParse(auxFileName.Substring(auxFileName.Length - (10 + fileExtension.Length), 4), out year) &&
                     Int32.TryParse(auxFileName.Substring(auxFileName.Length - (5 + fileExtension.Length), 2), out month) &&
                     Int32.TryParse(auxFileName.Substring(auxFileName.Length - (2 + fileExtension.Length), 2), out day))
                 {
                     // The age is measured against the current time, so a file dated yesterday is
                     // already more than one day old by this morning's time and is archived when
                     // DUS = 1.
                     if ((System.DateTime.Now.Subtract(new System.DateTime(year, month, day)).TotalDays > DUS))
                     {
                         // Any error for one file is swallowed so the rest still get processed;
                         // the file stays for the next call.
                         string tempFile = null;
                         try
                         {
                             using (ZipFile zip1 = new ZipFile())
                             {
                                 zip1.UseZip64WhenSaving = Zip64Option.AsNecessary;  // Needed for 2GB + zip files
 
                                 // Saves the .zip fila before deleting to avoid data loss in case of power outage or process termination
                                 string outStr = auxFileName;
                                 if (outStr.EndsWith(fileExtension))
                                 outStr = outStr.Remove(outStr.Length - fileExtension.Length, fileExtension.Length);
                                 outStr += ".zip";
 
                                 // The file is stored at the archive root without its folder path.
                                 string entryName = Path.GetFileName(auxFileName);
                                 if (File.Exists(outStr))
                                 {
                                     // An archive already made for this date keeps its content;
                                     // the file's content is appended after it.
                                     tempFile = Path.GetTempFileName();
                                     using (ZipFile oldZip = ZipFile.Read(outStr))
                                     using (FileStream tempStream = new FileStream(tempFile, FileMode.Create))
                                     {
                                         if (oldZip.ContainsEntry(entryName))
                                             oldZip[entryName].Extract(tempStream);
                                     }
                                     FileHandler.MergeFiles(tempFile, auxFileName);
                                     zip1.AddFile(tempFile, String.Empty).FileName = entryName;
                                 }
                                 else
                                     zip1.AddFile(auxFileName, String.Empty);
 
                                 // The archive is written before the source is deleted, so a
                                 // failure leaves the original in place.
                                 zip1.Save(outStr);
                             }
 
                             // Deletes the non archived file
                             File.Delete(auxFileName);
 
                         }
                         catch
                         {
 
                         }
                         finally
                         {
                             if (tempFile != null)
                                 File.Delete(tempFile);
                         }
                     }
                 }
             }
 
         }

               


         /// <summary>
         /// Performs a daily rotation of a file: its content is moved or appended to a dated file, and old dated files are archived.
         /// </summary>
         /// <param name="fileName">Name of the file that will be rotated</param>
         /// <param name="fileExtension">Extension of the files that will undergo the rotation process</param>
         public static void ManageFileDateRotation(string fileName, string fileExtension)
         {
             //
             // Performs daily rotation of logs
             //

             if (File.Exists(fileName))
             {
                 DateTime dataInicial;
                  
                 // Subtracting 10 hours labels a rotation run before 10:00 with the previous day,
                 // so a run just after midnight files the log under the day it covers.
                 dataInicial = DateTime.Now.AddHours(-10);   
                 string strData = DatedFileName(fileName, fileExtension, dataInicial);
                                  
                 // If a dated file already exists for that day, the current content is appended to
                 // it instead of replacing it.
                 if (File.Exists(strData))
                 {
                     FileHandler.MergeFiles(strData, fileName);
                     File.Delete(fileName);
                 }
                 else
                 {
                     File.Move(fileName, strData);
                 }
             }
            
             // Erases the old files
             EraseOldDatedFiles(fileName, fileExtension);
         }

         /// <summary>
         /// Creates a new backup file, based on the specified size of the document, renaming the old file with an 
         /// expecified extension. 
         /// </summary>
         /// <param name="fileName">Name of the file (including the path) that will undergo verification of size.</param>
         /// <param name="maxFileSize">Maximum size of the file, in MB.</param>
         /// <param name="oldExtension">File extension of the old autdit trail file to be replaced by a new one.</param>
         public static void ManageFileBySize(string fileName, float maxFileSize, string oldExtension)
         {
            // Checa se o tamanho do arquivo supera o limite maximo
            
             if (!File.Exists(fileName) || new FileInfo(fileName).Length < (maxFileSize * 1024 * 1024))
                 return;

             // Deletes the previous old file so that we can rename the new one
             if (File.Exists(fileName + oldExtension))
                 File.Delete(fileName + oldExtension);

             // Only one old copy is kept: the previous .old file is deleted first, because
             // File.Move fails when the target exists.
             File.Move(fileName, fileName + oldExtension);
         }

         /// <summary>
         /// Overload of the file size management method, using the default extension for the old file.
         /// </summary>
         /// <param name="fileName">Name of the file (including the path) that will undergo verification of size.</param>
         /// <param name="maxFileSize">Maximum size of the file, in MB.</param>
         public static void ManageFileBySize(string fileName, float maxFileSize)
         {
             ManageFileBySize(fileName, maxFileSize, defaultOldExtension);
         }

         /// <summary>
         ///  Overload of the file size management method, using the default maximum size and extension for the old file.
         /// </summary>
         /// <param name="fileName">Name of the file (including the path) that will undergo verification of size.</param>
         public static void ManageFileBySize(string fileName)
         {
             // The default is 100 MB, which is 104857600 bytes before rotation.
             ManageFileBySize(fileName, defaultMaxFileSize, defaultOldExtension);
         }
    }
}
