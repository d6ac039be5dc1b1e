/*
 * Spawns enemy prefabs at random x positions and reloads the GamePlay scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class ToolManager : MonoBehaviour
{
    public GameObject[] enemies;

    public void InitEnemy(int type){
        // With int arguments Random.Range excludes the maximum, giving x from -10 to 9.
        float randomX = Random.Range(-10, 10);
        Instantiate(enemies[type],new Vector3(randomX,0,0),enemies[type].transform.rotation);
    }

    public void Replay(){
        SceneManager.LoadScene("GamePlay");
    }
}
