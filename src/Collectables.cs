/*
 * Marks a scene pickup of a given type and id. On start it registers the pickup in the shared
 * stats, and it removes itself if that id was already collected. When a Car-tagged collider enters
 * its trigger, it reports the find to analytics and hides itself. It then appends its id to
 * Manager.Instance.stats.collectablesCounter, saves that dictionary through SettingsManager and
 * shows the GUI panel with audio. Finally it passes every car prefab of the same type to the GUI
 * to unlock. Both stats dictionaries map a CollectableType to a list of ids, so this state is
 * shared with every other pickup in the scene.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Collectables : MonoBehaviour
{
    /// <summary>
    /// Raptor is fixed at -2, so None is -1 and the rest count up from Baylon = 0 to SLS = 10.
    /// Reordering or inserting members shifts the ints used by key and by the serialized
    /// collectableType field.
    /// </summary>
    [Serializable]
    public enum CollectableType
    {
        Raptor = -2,
        None,
        Baylon,
        Hommer,
        Buhaira,
        Limpeza,
        Rubito,
        Traptor,
        Maletillas,
        Ramon,
        Grumete,
        GLA,
        SLS
    }
    public int collectableId;
    public CollectableType collectableType;
    public GUIGameLogic guiGameLogic;
    /// <summary>
    /// Set on the first car contact, so a second trigger event on this instance cannot record the
    /// id again.
    /// </summary>
    bool alreadyHit = false;

    /// <summary>
    /// Filled by GetInfoCarFor and never cleared here, so each call appends to what earlier calls
    /// added.
    /// </summary>
    List<InfoCar> infoCarList = new List<InfoCar>();
    
    public const string ICON_NAME_BAYLON = "Icon_Baylon";
    public const string ICON_NAME_HOMMER = "Icon_Hommer";
    public const string ICON_NAME_BUHAIRA = "Icon_Buhaira";
    public const string ICON_NAME_LIMPEZA = "Icon_Limpeza";
    public const string ICON_NAME_RUBITO = "Icon_Rubito";
    public const string ICON_NAME_TRAPTOR = "Icon_Traptor";
    public const string ICON_NAME_MALETILLAS = "Icon_Maletillas";
    public const string ICON_NAME_RAMON = "Icon_Ramon";
    public const string ICON_NAME_GRUMETE = "Icon_Grumete";
    public const string ICON_NAME_GLAMOUR = "Icon_Glamour";
    public const string ICON_NAME_SLS = "Icon_SLS";

    /// <summary>
    /// The type as an int, a colon, then the id: Hommer (1) with id 3 gives "1:3".
    /// </summary>
    public string key
    {
        get { return ((int)collectableType) + ":" + collectableId; }
    }

    void Start()
    {
        //Setear en el diccionario de collectables del manager la cantidad maxima de collectables en la escena
        var maxCollectables = Manager.Instance.stats.maxCollectables;
        // The first pickup of a type creates its id list. The Contains check below keeps an id
        // listed once when several pickups share it.
        if (!maxCollectables.ContainsKey(collectableType))
        {
            maxCollectables.Add(collectableType, new List<int>());
        }

        if (!maxCollectables[collectableType].Contains(collectableId))
            maxCollectables[collectableType].Add(collectableId);
        // The max count above is registered first. Then, if this id is already among the collected
        // ones for its type, the pickup destroys its own GameObject so a found item does not
        // reappear.
        var collectablesCounter = Manager.Instance.stats.collectablesCounter; //traer lista de collectables recogidos
        if (collectablesCounter.ContainsKey(collectableType))
        {
            List<int> listCol = collectablesCounter[collectableType]; //traer lista interna de collecions por nombre
            foreach (int item in listCol) //recorrer la lista general
                if (item == collectableId) //comparar los destruidos con los que hay en pantalla
                    Destroy(gameObject);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged Car count; any other trigger contact is ignored.
        if (other.CompareTag("Car"))
        {
            if (!alreadyHit)
            {
                // Analytics gets "Type_id", for example "Rubito_2", plus the current car, zone
                // object name, game mode and jump value. It reads InfoCar from the instantiated
                // car, so a car must exist at this point.
                ManagerAnalytics.instance.FireBlueprintFound(collectableType + "_" + collectableId, Manager.Instance.gameLogic.instantiatedCar.GetComponent<InfoCar>().idName, Manager.Instance.levelZone.gameObject.name, Manager.Instance.gameMode.ToString(), Manager.Instance.gameLogic.jump.ToString());
                alreadyHit = true;

                // Deactivating takes the pickup out of play at once, while the rest of this method
                // still runs to record the id and unlock cars.
                gameObject.SetActive(false);

                UpdateCollectablesNUEVO();

                // Cars are unlocked only after the id has been stored and saved.
                Manager.Instance.guiGameLogic.UnlockTheseCars(GetInfoCarFor());
            }
        }
    }

    public void UpdateCollectables()
    {
    }

    /// <summary>
    /// Adds the id to its type's collected list, creating the list on first use, then persists the
    /// whole dictionary and triggers the panel and audio. There is no duplicate check here, so
    /// calling it twice for one id stores the id twice.
    /// </summary>
    public void UpdateCollectablesNUEVO()
    {
        var collectablesCounter = Manager.Instance.stats.collectablesCounter; //traer lista de collectables recogidos

        if (collectablesCounter.ContainsKey(collectableType))
        {
            collectablesCounter[collectableType].Add(collectableId);
        }
        else
        {
            List<int> collectedIds = new List<int>();
            collectedIds.Add(collectableId);

            collectablesCounter.Add(collectableType, collectedIds);
        }

        SettingsManager.SetCollectablesStatus(Manager.Instance.stats.collectablesCounter);
        Manager.Instance.stats.collectablesCounter = collectablesCounter; //update
        // Falls back to the game logic's GUI reference when none was assigned on this component.
        if (!guiGameLogic)
            guiGameLogic = Manager.Instance.gameLogic.guiLogic;
        guiGameLogic.ShowCollectablePanel(collectableType); //Call GUI

        Manager.Instance.gameLogic.PlayAudioCollectableCollected(); //Audio

    }
    /// <summary>
    /// Maps a type to its icon constant, and None gives "NoCollectable". Raptor has no case, so it
    /// returns the empty string and, in development builds, logs an error.
    /// </summary>
    public static string GetIconNameFor(CollectableType collecType)
    {
        string name = string.Empty;
        switch (collecType)
        {
            case CollectableType.Baylon:
                name = ICON_NAME_BAYLON;
                break;
            case CollectableType.Hommer:
                name = ICON_NAME_HOMMER;
                break;
            case CollectableType.Buhaira:
                name = ICON_NAME_BUHAIRA;
                break;
            case CollectableType.Limpeza:
                name = ICON_NAME_LIMPEZA;
                break;
            case CollectableType.Rubito:
                name = ICON_NAME_RUBITO;
                break;
            case CollectableType.Traptor:
                name = ICON_NAME_TRAPTOR;
                break;
            case CollectableType.Maletillas:
                name = ICON_NAME_MALETILLAS;
                break;
            case CollectableType.Ramon:
                name = ICON_NAME_RAMON;
                break;
            case CollectableType.Grumete:
                name = ICON_NAME_GRUMETE;
                break;
            case CollectableType.GLA:
                name = ICON_NAME_GLAMOUR;
                break;
            case CollectableType.SLS:
                name = ICON_NAME_SLS;
                break;
            case CollectableType.None:
                name = "NoCollectable";
                break;
        }
        if (name == string.Empty && Debug.isDebugBuild)
        {
            Debug.LogError("Revisar el emparejamiento de \"enumerado de tipos de collecionables\" con nombres de iconos para cada tipo");
        }
        return name;
    }

    /// <summary>
    /// Adds every prefab in Manager.Instance.carsInfoPrefabs whose collectableType matches this
    /// pickup's type. If none match, the list comes back unchanged, which is empty on the first
    /// call.
    /// </summary>
    public List<InfoCar> GetInfoCarFor()
    {
        foreach (var item in Manager.Instance.carsInfoPrefabs)
        {
            if (item.collectableType ==  this.collectableType)
            {
                infoCarList.Add(item);
            }
        }

        return infoCarList;
    }
}
