/*
 * Spawns customers into four spawn-point slots: one at Start, then another after each random delay
 * while maxClients is not zero. _clients marks which slots are taken. Client.Leave clears its slot
 * and adds one back to maxClients, so maxClients works as the remaining spawn budget.
 */
using UnityEngine;

public class ClientManager : MonoBehaviour
{
    [SerializeField]
    private Transform[] _spawnPoints;
    [SerializeField]
    private float minTime;
    [SerializeField]
    private float maxTime;
    private float timeNextClient;
    private float instantiateTime;
    private int indexSpawnPoints;
    [HideInInspector]
    public GameObject[] _clients;
    [SerializeField]
    private GameObject[] _clientPrefabs;
    public int maxClients;

    // Start is called before the first frame update
    void Start()
    {
        _clients = new GameObject[4];
        indexSpawnPoints = Random.Range(0, 4);
        int tmpRand = Random.Range(0, _clientPrefabs.Length);
        GameObject tmpGameObject = Instantiate(_clientPrefabs[tmpRand], _spawnPoints[indexSpawnPoints].position, _clientPrefabs[tmpRand].transform.rotation);
        tmpGameObject.GetComponent<Client>().SetId(indexSpawnPoints);
        _clients[indexSpawnPoints] = tmpGameObject;
        maxClients--;
        // The float Range is inclusive, so +1 widens the upper bound; e.g. min 2, max 5
        // gives 2 to 6 seconds.
        timeNextClient = Random.Range(minTime, maxTime + 1);
        instantiateTime = Time.time;
        
    }

    // Update is called once per frame
    void Update()
    {
        // instantiateTime only moves when a customer spawns. Once the budget reaches zero the
        // delay stays elapsed, so a new customer appears on the first frame after one leaves.
        if (Time.time >= (instantiateTime + timeNextClient) && maxClients != 0)
        {
            timeNextClient = Random.Range(minTime, maxTime + 1);
            // The last used index is tried first, and it is rerolled until an empty slot is drawn.
            while (_clients[indexSpawnPoints] != null)
            {
                indexSpawnPoints = Random.Range(0, 4);
            }
            int tmpRand = Random.Range(0, _clientPrefabs.Length);
            GameObject tmpGameObject = Instantiate(_clientPrefabs[tmpRand], _spawnPoints[indexSpawnPoints].position, _clientPrefabs[tmpRand].transform.rotation);
            tmpGameObject.GetComponent<Client>().SetId(indexSpawnPoints);
            _clients[indexSpawnPoints] = tmpGameObject;
            instantiateTime = Time.time;
            maxClients--;
        }
    }
}
