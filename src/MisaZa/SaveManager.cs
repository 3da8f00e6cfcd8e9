/*
 * Stores level progress as a flat binary file: Save writes each LevelData in array order as a
 * bool, a float and an int, which is 9 bytes per level. Load reads the same fields back in the
 * same order into the existing objects, so the array length and order must match those used when
 * saving.
 */
using System.IO;
namespace MisaZa
{
  public class SaveManager
  {
    public static SaveManager Instance = new SaveManager();


    public const string SAVE_FILE_NAME = "/Documents/save.bin";

    public SaveManager()
    {
    }

    public void Save(ref ProgressionManager.LevelData[] level)
    {
      using (FileStream fs = new FileStream(SAVE_FILE_NAME, System.IO.FileMode.Create))
      using (BinaryWriter w = new BinaryWriter(fs))
      {
        foreach (ProgressionManager.LevelData data in level)
        {
          w.Write(data.mUnlocked);
          w.Write(data.mBestTime);
          w.Write(data.mBodyCount);
        }
      }
    }

    public void Load(ref ProgressionManager.LevelData[] level)
    {
      // A missing file leaves the data untouched; a read that throws is swallowed, keeping any
      // entries already overwritten and leaving mIsNewGame as it was.
      if (File.Exists(SAVE_FILE_NAME))
      {
        try
        {
          using (FileStream fs = new FileStream(SAVE_FILE_NAME, FileMode.Open, FileAccess.Read))
          using (BinaryReader r = new BinaryReader(fs))
          {
            foreach (ProgressionManager.LevelData data in level)
            {
              data.mUnlocked = r.ReadBoolean();
              data.mBestTime = r.ReadSingle();
              data.mBodyCount = r.ReadInt32();
            }
          }
          // Set only after every entry has been read.
          ProgressionManager.Instance.mIsNewGame = false;
        }
        catch
        {
        }
      }
    }
  }
}
