/*
 * Stores any serializable object as a binary file under Application.persistentDataPath and reads
 * it back by the same file name using BinaryFormatter; LoadBinary logs and returns default(T) when
 * the file is missing or empty.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.IO;

public class BaseSave : MonoBehaviour
{
    public static void SaveBinary<T>(string fileName, T data)
    {
        string filePath = string.Format("{0}/{1}", Application.persistentDataPath, fileName);
        BinaryFormatter _bf = new BinaryFormatter();
        FileStream _file = File.Open(filePath, FileMode.OpenOrCreate);
        _bf.Serialize(_file, data);
        _file.Close();
        _file.Dispose();
    }

    public static T LoadBinary<T>(string fileName)
    {
        BinaryFormatter _bf = new BinaryFormatter();
        string filePath = string.Format("{0}/{1}", Application.persistentDataPath, fileName);
        if (File.Exists(filePath))
        {
            using FileStream _file = File.Open(filePath, FileMode.Open);

            // A zero-length file is treated like a missing one: it falls through to the log and
            // default(T), which is null for reference types.
            if (_file != null && _file.Length > 0)
            {
                T data = (T)_bf.Deserialize(_file);
                _file.Close();
                return data;
            }
            _file.Close();
        }
        Debug.Log("File not exist");
        return default(T);
    }

    public static bool FileExist(string fileName)
    {
        string filePath = string.Format("{0}/{1}", Application.persistentDataPath, fileName);

        return File.Exists(filePath);
    }

}
