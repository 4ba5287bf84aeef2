/*
 * Reads and overwrites a text save file whose path comes from CGameConfig's folder and file name.
 * ReadData opens the file and keeps the stream, reader and writer in fields, so it must run before
 * WriteData; Dispose closes the wrappers afterwards.
 */
using System;
using System.IO;

public class CDataSrore {
    string _filePath = string.Empty;
    FileStream _fs;
    StreamReader _sr;
    StreamWriter _sw;
    RunPlatformEnum _platform;
    
    string InitStorePath() {
        return null;
    }
    public string ReadData() {
        _filePath = CGameConfig.i.DataFolder + "/" + CGameConfig.i.DataFile;
        string json = string.Empty;
        // The folder is created on first use.
        string folder = _filePath.Substring(0, _filePath.LastIndexOf('/'));
        if (!Directory.Exists(folder)) {
            Directory.CreateDirectory(folder);
        }
        // OpenOrCreate creates an empty file on the first run, so the text returned then is empty.
        _fs = new FileStream(_filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        if (_fs == null) {
            NGUIDebug.Log("Error Path");
        }
        _sr = new StreamReader(_fs);
        _sw = new StreamWriter(_fs);
        json = _sr.ReadToEnd();
        if (!CommonUtils.IsEmpty(json)) {
            Global.Log("[FileOpt.Load] data : " + json);
        }
        return json;
    }
    public void WriteData(string json)
    {
        // Truncating to zero also moves the stream position back to the start, so the new text
        // replaces the old text instead of being appended to it.
        _fs.SetLength(0);

        _sw.Write(json);
        _sw.Flush();
    }
    public void Dispose() {
        if (_sw != null) {
            _sw.Close();
            _sr.Close();
        }
    }
}
