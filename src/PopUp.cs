/*
 * Shows a sprite while something is inside the trigger. Holding space there fills timer up to two
 * seconds and cycles the sprite's colour.
 */
using UnityEngine;

public class PopUp : MonoBehaviour
{
    public GameObject sprite;
    SpriteRenderer spriteRender;
    public float timer;
    bool entered;
    // Start is called before the first frame update
    void Start()
    {
        sprite.SetActive(false);
        spriteRender = sprite.GetComponent<SpriteRenderer>();
    }
    private void OnTriggerEnter(Collider other)
    {
        sprite.SetActive(true);
        entered = true;
    }
    private void OnTriggerExit(Collider other)
    {
        sprite.SetActive(false);
        entered = false;
    }
    void Update()
    {
        if (UnityEngine.InputSystem.Keyboard.current.spaceKey.isPressed && timer < 2 && entered == true)
        {
            timer += Time.deltaTime;
            // PingPong gives 0 to 2 and Lerp clamps anything above 1, so the colour turns from
            // green to red over one second, stays red for two, then fades back.
            spriteRender.color = Color.Lerp(Color.green, Color.red, Mathf.PingPong(Time.time, 2));
        }
        if (timer >= 2)
        {
            timer = 0;
        }
    }
}
