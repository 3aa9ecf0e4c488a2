/*
 * A lazily created, process-wide singleton that holds the current StatesGameEnum, which starts at
 * MainMenu; both scene controllers fetch it through Instance.
 */
using UnityEngine;

public enum StatesGameEnum{
	MainMenu,GamePlay	
}


public class GameControllerScript
{
    GameControllerScript()
    {
        StateGame = StatesGameEnum.MainMenu;
    }
	private static GameControllerScript instance;
    private static readonly object syncLock = new object();
	public static GameControllerScript Instance
	{
	  get 
	  {
        // With double-checked locking, the outer test skips the lock once the instance exists, and
        // the inner one stops two threads both creating it.
        if (instance == null)
        {
            lock (syncLock)
            {
                if (instance == null)
                {
                    instance = new GameControllerScript();
                }
            }

        }
        return instance;
	  }
	}
    	
	public StatesGameEnum StateGame { get; set; }
}
