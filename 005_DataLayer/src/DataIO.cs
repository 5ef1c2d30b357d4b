using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.IO.Compression;

namespace DataLayer {

  /// <summary>
  /// Supports input and output of model files kept in XML format
  /// and supports pushing and popping model contents to support
  /// undo operations.
  /// </summary>
  public static class DataIO {

    /// <summary>
    /// Settings for reading model XML without processing DTDs
    /// or resolving external entities.
    /// </summary>
    /// <returns>Reader settings</returns>
    private static XmlReaderSettings SafeReaderSettings() {
      // DTDs are prohibited and external resources are not resolved, so reading a model file pulls
      // in nothing from outside it. Every read in this class uses these settings.
      return new XmlReaderSettings {
        DtdProcessing = DtdProcessing.Prohibit,
        XmlResolver = null
      };
    }

    /// <summary>
    /// Read an XML file into an in-memory data set.
    /// </summary>
    /// <typeparam name="T">Must be one of the UseCaseModel.DataSet types</typeparam>
    /// <param name="path">Name of the file to read</param>
    /// <returns>Instance of a dataset created from the file's contents</returns>
    private static T ReadXml<T>(string path) where T : DataSet, new() {
      T result = new T();
      using (FileStream file = File.OpenRead(path)) {
        using (XmlReader reader = XmlReader.Create(file, SafeReaderSettings())) {
          result.ReadXml(reader);
        }
      }
      // Loaded rows are marked Unchanged, so the model starts with no pending edits.
      result.AcceptChanges();
      return result;
    }

    /// <summary>
    /// Read the model stored at the path location. Works for any type of model
    /// stored in an XSD file, assuming that the proper format is maintained.
    /// </summary>
    /// <param name="path">The file to read</param>
    /// <returns>The model in a DataSet</returns>
    public static T ReadModel<T>(string path) where T : DataSet, new() {
      // The format is chosen only by the extension, compared case-insensitively: ".xz" means
      // gzip-compressed XML and ".xml" means plain XML. Any other ending throws.
      if (path.EndsWith(".xz", StringComparison.CurrentCultureIgnoreCase)) {
        return ReadXz<T>(path);
      }
      if (path.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase)) {
        return ReadXml<T>(path);
      }
      throw new System.ArgumentException("Model file name must end with '.xml' or '.xz'");
    }

    /// <summary>
    /// Write this data set (usecasemodel) to the path specified. The format
    /// should match the one originally used in the file.
    /// </summary>
    /// <param name="model">The model to write out</param>
    /// <param name="path">The file to write the model to</param>
    public static void WriteModel<T>(T model, string path) where T : DataSet, new() {
      // A null model writes nothing and does not throw.
      if (model == null) return;
      if (path.EndsWith(".xz", StringComparison.CurrentCultureIgnoreCase)) {
        WriteXz(model, path);
        return;
      } else if (path.EndsWith(".xml", StringComparison.CurrentCultureIgnoreCase)) {
        // Plain XML is written without a schema, and the typed DataSet supplies the schema when
        // the file is read.
        model.WriteXml(path);
        return;
      }
      throw new System.ArgumentException("Model file name must end with '.xml' or '.xz'");
    }

    /// <summary>
    /// Store the current state of a model of any type into the stack.
    /// Also store the name of the selected node in the tree view.
    /// The stack entries are kept compressed in memory.
    /// </summary>
    /// <typeparam name="T">The type is inferred from the data set</typeparam>
    /// <param name="model">The model to push onto the stack</param>
    /// <param name="selected">The selected entity</param>
    /// <param name="stack">Where the model is pushed</param>
    public static void PushModel<T>(T model, string selected, Stack<MemoryStream> stack) where T : DataSet, new() {
      if (model == null || stack == null) {
        throw new System.ArgumentException("Either the model or the undo stack was null");
      }
      // Create the memory stream to hold the compressed model
      MemoryStream ms = new MemoryStream();
      using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress)) {
        // Save the selected node name followed by the data set containing the model
        using (BinaryWriter bw = new BinaryWriter(zip, Encoding.UTF8, true)) {
          // A flag comes first so that a null selection can be told apart from an empty string
          // when the snapshot is read back.
          bw.Write(selected != null);
          if (selected != null) {
            bw.Write(selected);
          }
        }
        // The DiffGram form keeps row states and original values, so an undone model keeps its
        // pending edits.
        model.WriteXml(zip, XmlWriteMode.DiffGram);
      }
      // ToArray works on the closed stream and gives the fully flushed bytes. The fresh stream
      // starts at position 0, ready for PopModel.
      ms = new MemoryStream(ms.ToArray());
      stack.Push(ms);
    }

    /// <summary>
    /// Gets the top model on the stack converted to the desired type. Be 
    /// careful to declare the right type or an exception is thrown.
    /// <para>Also gets the node name of the selected treeview node.</para>
    /// </summary>
    /// <typeparam name="T">The type is inferred</typeparam>
    /// <param name="selected">Selected node</param>
    /// <param name="stack">Where the model is pushed</param>
    /// <returns>The model in a DataSet or null if the stack is empty.</returns>
    public static T PopModel<T>(out string selected, Stack<MemoryStream> stack) where T : DataSet, new() {
      if (CanUndo(stack)) {
        MemoryStream ms = stack.Pop();
        using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress)) {
          // Read the selected node name, then the data set
          using (BinaryReader br = new BinaryReader(zip, Encoding.UTF8, true)) {
            selected = br.ReadBoolean() ? br.ReadString() : null;
          }
          T result = new T();
          using (XmlReader reader = XmlReader.Create(zip, SafeReaderSettings())) {
            // There is no AcceptChanges here, so the row states saved in the DiffGram are kept.
            result.ReadXml(reader, XmlReadMode.DiffGram);
          }
          return result;
        }
      }
      // With an empty or null stack the out value is null and the result is null.
      selected = null;
      return null; 
    }

    /// <summary>
    /// Determines if pops can successfully return a model image
    /// </summary>
    /// <param name="stack">The model stack</param>
    /// <returns>True when the stack holds at least one model image</returns>
    public static bool CanUndo(Stack<MemoryStream> stack) {
      return stack != null && stack.Count > 0;
    }

    /// <summary>
    /// Write an in-memory data set to a file in compressed XML format.
    /// </summary>
    /// <typeparam name="T">Must be one of the UseCaseModel.DataSet types</typeparam>
    /// <param name="model">The model to write out</param>
    /// <param name="zPath">Name of the file to write</param>
    private static void WriteXz<T>(T model, string zPath) where T : DataSet, new() {
      if (!zPath.EndsWith(".xz", StringComparison.CurrentCultureIgnoreCase)) {
        throw new System.ArgumentException("Output file name must end with '.xz'");
      }
      // An existing file is removed first so that no stale bytes remain.
      if (File.Exists(zPath)) {
        File.Delete(zPath);
      }
      using (FileStream zfile=File.Create(zPath)) {
        // Now open a file for compression and write the model to it.
        using (GZipStream zip = new GZipStream(zfile, CompressionMode.Compress)) {
          // Only the data is written and no schema, as in the plain ".xml" path.
          model.WriteXml(zip);
          // Closing flushes the gzip footer before the file stream closes. The using block would
          // close it again, which is harmless.
          zip.Close();
        }
      }
    }

    /// <summary>
    /// Read an in-memory data set from a file in compressed XML format.
    /// </summary>
    /// <typeparam name="T">Must be one of the UseCaseModel.DataSet types</typeparam>
    /// <param name="zPath">Name of the file to read</param>
    /// <returns>Instance of a dataset created from the file's contents</returns>
    private static T ReadXz<T>(string zPath) where T : DataSet, new() {
      // An existence check comes before opening, so a missing file throws ArgumentException
      // instead of an IO exception.
      if (!zPath.EndsWith(".xz", StringComparison.CurrentCultureIgnoreCase)
        || !File.Exists(zPath)) {
        throw new System.ArgumentException("File was not found, or filename does not end with '.xz'");
      }
      T result = new T();
      using (FileStream zfile = File.OpenRead(zPath)) {
        // Now open the file for decompression and read the model from it.
        using (GZipStream zip = new GZipStream(zfile, CompressionMode.Decompress)) {
          using (XmlReader reader = XmlReader.Create(zip, SafeReaderSettings())) {
            result.ReadXml(reader);
          }
          result.AcceptChanges();
          zip.Close();
        }
      }
      return result;
    }
  }
}
