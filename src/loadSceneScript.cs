using UnityEngine;
using UnityEngine.SceneManagement;

public class loadSceneScript : MonoBehaviour
{
	private GameManager manager;

		// Use this for initialization
    void Start() {
		manager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<GameManager>();
    }
	
	//loads main menu after saving data
    public void loadMenu() {
		save();
        SceneManager.LoadScene(0);
		manager.disableFronts();
    }

    public void setScene() {
        LevelCard card = (LevelCard)GetComponent<DisplayCard>().card;
		manager.loadLevel(card);
		bool setAlready = false;
		// Entries begin with the scene index, so a level is added only when no entry for it exists
		// yet.
		foreach (string str in StaticVariables.levels)
		{
			if (!str.Equals(string.Empty))
			{
				string[] levelInfo = str.Split(',');
       			int levelInd = int.Parse(levelInfo[0]);
				if (levelInd == card.sceneLoader)
				{
					setAlready = true;
					return;
				}
			}
		}
		if (!setAlready)
			StaticVariables.levels.Add(card.sceneLoader + "," + card.purchased + ",");
    }
    public void setCar() {
        CarCard card = (CarCard)GetComponent<DisplayCard>().card;
		manager.loadCar(card);
		bool setAlready = false;
		// Car entries begin with "c" plus the car number and a comma; that prefix is the match, so
		// "c1" does not match "c12".
		foreach (string str in StaticVariables.cars)
		{
			if (!str.Equals(string.Empty))
			{
				if (str.StartsWith("c" + card.number + ","))//exists
				{
					setAlready = true;
					return;
				}
			}
		}
		if (!setAlready)
			StaticVariables.cars.Add("c" + card.number + "," + card.purchased + ",0.0,0.0,0.0,0.0,");
	}

	//loads the scene that the user has chosen after saving data
    public void loadScene() {
		save();
        SceneManager.LoadScene(manager.sceneToLoad);
    }


	public void save()
	{
		manager.saveData();
	}
}
