/*
 * Handles story routes by verb. Completed advances the campaign progress string, stored as
 * major.minor, and then plays the next level of the chapter, unlocks the next chapter with a
 * postcard, or moves to the outro after the final chapter. Play creates progress 0.0 and shows the
 * first postcard when no progress exists yet. Next has no case and only reports success.
 */
using UnityEngine;
using System;
using Obdalio;
using Obdalio.Modules.Scene;
using Obdalio.GUI;

public class StorySceneController : MenuController
{
	public override string Path { get { return "/story/(completed|play|next)"; } }
	public override string Scene { get { return "Story"; } }
	
	public override bool OnSceneLoaded(object[] args)
	{
		int i = 0;
		foreach (var arg in args) UnityHelpers.updateStats(arg.ToString(), "Argument " + i++);
		
		if (args.Length < 1) return false;

        switch ((string)args[0])
		{
		case "completed":
                // These are read before any update, so they hold the progress as it was before
                // this completion.
                int unlockedMajor = Singleton<GlobalSettings>.Instance.GetMajorLevelNumber(Singleton<GlobalSettings>.Instance.campaign_levelprogress);
                int unlockedMinor = Singleton<GlobalSettings>.Instance.GetMinorLevelNumber(Singleton<GlobalSettings>.Instance.campaign_levelprogress);

				if (args.Length < 2) return false;
                Models.Chapter.Level completedLevel = (Models.Chapter.Level)args[1];

                Models.Chapter nextChapter = Models.Chapter.Load(completedLevel.major);
				// True when the completed level was the last of its chapter.
				if (completedLevel.minor == nextChapter.levels.Count - 1)
				{
                    bool foundNext = false;
					if (nextChapter.major < Models.Story.Instance.chapters.Count -1)
					{
						// Progress advances only when this chapter is the furthest reached;
						// replaying an earlier final level keeps the progress as it is.
						if (unlockedMajor <= completedLevel.major)
						{
							// The prefix increment also raises the major number on the completed
							// level object itself; progress 2.x becomes 3.0.
							Singleton<GlobalSettings>.Instance.campaign_levelprogress = ++completedLevel.major + ".0";
							foundNext = true;
						}
						UnityHelpers.updateStats("No more chapters to play", "Warning");
					}
                    else
                        App.Instance.Menu.Execute("/outro");

					UnityHelpers.updateStats("I got a postcard for you", "Notice");
                    if (Enum.IsDefined(typeof(Models.Level.eCity), unlockedMajor) && foundNext)
					{
                        Models.Level.eCity city = (Models.Level.eCity)unlockedMajor;
                        PostcardScreen screen = UnityHelpers.FindObjectOfType<PostcardScreen>();
                        if (screen != null)
                        {
                            // unlockedMajor is the old chapter number, so the postcard is for the
                            // chapter just unlocked: 2 gives city 3.
                            screen.city = (Models.Level.eCity)((int)city + 1);
                            screen.PreparePostcard();
                            screen.enabled  = true;
                        }
                        else
                        {
                            Singleton<Platform>.Instance.LogError("postcard screen not found");
                        }
					}
				}
				else
				{
					int nextMinorLevel = completedLevel.minor + 1;

					// Progress moves only when this was the furthest unlocked level: with progress
					// 1.2, completing 1.2 gives 1.3, while completing 1.0 leaves the progress as
					// it is and still plays 1.1.
					if (nextChapter.major == unlockedMajor && completedLevel.minor == unlockedMinor)
					{
						Singleton<GlobalSettings>.Instance.campaign_levelprogress = unlockedMajor + "." + nextMinorLevel;
                        Singleton<Platform>.Instance.Log("new progress = " + Singleton<GlobalSettings>.Instance.campaign_levelprogress);
					}
					App.Instance.Menu.Execute("/level/story", nextChapter.levels[nextMinorLevel]);
				}
			break;

		case "play":
            Singleton<Platform>.Instance.Log(Singleton<GlobalSettings>.Instance.campaign_levelprogress);
			// An empty progress string means the campaign was never started.
			if (Singleton<GlobalSettings>.Instance.campaign_levelprogress.Length == 0)	//was never initialized
			{
                Singleton<GlobalSettings>.Instance.campaign_levelprogress = "0.0";
                int firstMajor = 0;

				UnityHelpers.updateStats("I got a postcard for you", "Notice");
                Models.Level.eCity city = (Models.Level.eCity)firstMajor;
                PostcardScreen screen = UnityHelpers.FindObjectOfType<PostcardScreen>();
                if (screen != null)
                {
                    screen.city = city;
                    screen.PreparePostcard();
                    screen.enabled = true;
                }
                else
                    Singleton<Platform>.Instance.LogError("Postcard scree not found: case 2");
			}
			break;
		}

		return true;
	}
	
	public override void Init()
	{
	}
}
