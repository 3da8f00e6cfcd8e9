using System;

namespace MisaZa
{
  public class ProgressionManager
  {
    public static ProgressionManager Instance = new ProgressionManager();

    public class LevelData
    {
      public bool mUnlocked;
      /// <summary>
      /// -1 marks a level never completed; other methods compare against it exactly.
      /// </summary>
      public float mBestTime = -1f;
      public int mBodyCount;
    }

    public LevelData[] mLevel;

    public bool mIsNewGame = true;

    public ProgressionManager()
    {
      Reset();
    }

    public void Reset()
    {
      mLevel = new LevelData[Constants.LEVEL_FLOW.Length];
      for (int i = 0; i < Constants.LEVEL_FLOW.Length; ++i)
      {
        mLevel[i] = new LevelData();
      }

      // Reset logic on new game.
      mIsNewGame = true;
      // Level 0 is always playable after a reset.
      mLevel[0].mUnlocked = true;
    }


    public bool GetLevelUnlocked(int levelNum)
    {
      return mLevel[levelNum].mUnlocked || Constants.CHEAT_UNLOCK_ALL_LEVELS;
    }

    public float GetLevelBestTime(int levelNum)
    {
      return mLevel[levelNum].mBestTime;
    }

    public bool GetAllStandardLevelsPassed()
    { 
      // Checks the first 64 levels regardless of the length of LEVEL_FLOW.
      for (int i = 0; i < 64; ++i)
      {
        if (mLevel[i].mBestTime == -1f)
        {
          return false;
        }
      }
      return true;
    }

    public int GetTotalNumLevelsPassed()
    {
      int numLevelsPassed = 0;
      for (int i = 0; i < Constants.LEVEL_FLOW.Length; ++i)
      {
        if (mLevel[i].mBestTime != -1f)
        {
          ++numLevelsPassed;
        }
      }
      return numLevelsPassed;
    }
    /// <summary>
    /// Handles what happens when a level is completed for the first time, or with a better completion time
    /// </summary>
    /// <param name="levelNum">Level number.</param>
    /// <param name="time">Time.</param>
    /// <returns>Whether this is the first time this level has been completed.</returns>
    public bool OnLevelComplete(int levelNum, float time)
    {
      mIsNewGame = false;
      // Keeps only the fastest time; a slower run leaves the record unchanged.
      if (mLevel[levelNum].mBestTime == -1f || time < mLevel[levelNum].mBestTime)
      {
        mLevel[levelNum].mBestTime = time;
      }

      // figure out if we want to check the online score board
      UpdateHighScore(levelNum);
      return UpdateUnlocks(levelNum);
    }

    public void IncrementBodyCount(int levelNum)
    {
      ++mLevel[levelNum].mBodyCount;
    }

    public int GetBodyCount(int levelNum)
    {
      return mLevel[levelNum].mBodyCount;
    }

    public float GetTotalTimeInSeconds()
    {
      float total = 0;
      for (int i = 0; i < Constants.LEVEL_FLOW.Length; ++i)
      {
        // Totals stop at the first locked level; an unlocked but unfinished level adds 0 because
        // its -1 is clamped.
        if (!mLevel[i].mUnlocked)
        {
          break;
        }
        total += Math.Max(mLevel[i].mBestTime, 0f);
      }
      return total;
    }

    public int GetTotalBodyCount()
    {
      int total = 0;
      for (int i = 0; i < Constants.LEVEL_FLOW.Length; ++i)
      {
        if (!mLevel[i].mUnlocked)
        {
          break;
        }
        total += mLevel[i].mBodyCount;
      }
      return total;
    }

    //PRIVATE
    private void UpdateHighScore(int levelNumCompleted)
    {
      //if we complete the last level, accept every score, but dont alter the next levels hiscore
      if (levelNumCompleted >= Constants.LEVEL_FLOW.Length - 1)
      {
        return;
      }

      //if we completed a level for the first time, call for hiscores on the next level.
      if (!mLevel[levelNumCompleted + 1].mUnlocked)
      {
        try
        {
          Console.WriteLine("Hi Score Update Start");
          int nextLevelNum = levelNumCompleted+1;
          CAUI.ScoreBoardUI.SetScore(Convert.ToString(nextLevelNum));
        }
        catch (Exception) {
          Console.WriteLine("Hi Score Update failed");
        }
      }
    }

    private bool UpdateUnlocks(int levelNumCompleted)
    {
      // The last level has no successor to unlock, so it never reports a first completion.
      if (levelNumCompleted >= Constants.LEVEL_FLOW.Length - 1)
      {
        return false;
      }

      if (!mLevel[levelNumCompleted + 1].mUnlocked)
      {
        mLevel[levelNumCompleted + 1].mUnlocked = true;
        return true;
      }
      return false;
    }

  }
}
