/*
 * Builds the current car's save string and the level's distance record, and hands both to the
 * GameManager found by the AudioManager tag. Start must run before any save, since every save
 * reads that manager; quitting saves only the car.
 */
using UnityEngine;

public class saveCarScript : MonoBehaviour
{
    private GameManager manager;
    // Use this for initialization
    void Start()
    {
        manager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<GameManager>();
    }

    public void OnApplicationQuit()
    {
        saveCarInfo();
    }

    public void saveInfo()
    {
        saveCarInfo();
        saveLevelInfo();
    }
    public void saveCarInfo()
    {
        // Layout: "c" plus the car number, the purchased flag, then upgradeLevel.upgradesAvailible
        // for each upgrade, with every field ending in a comma.
        string saveData = string.Empty;
        saveData += "c" + manager.carCard.number + ",";
        saveData += manager.carCard.purchased + ",";
        foreach (Upgrade up in manager.upgrades)
        {
            saveData += up.upgradeLevel + "." + up.upgradesAvailible + ",";
        }
        manager.saveCarInfo(saveData);
    }

    public void saveLevelInfo()
    {
        LevelInfo level = manager.requestLevelInfo(manager.sceneToLoad);

        int carid = manager.carCard.number;
        // Requires an object tagged MainCar that has CarUserControl; the distance is rounded
        // to whole metres.
        int distance = Mathf.RoundToInt(GameObject.FindGameObjectWithTag("MainCar").GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl>().furthestDistance);

        // The record for sceneToLoad is updated for this car, then saved as its ToString text.
        level.updateDistance(carid, distance);

        manager.saveLevelInfo(level.ToString());
    }
}
