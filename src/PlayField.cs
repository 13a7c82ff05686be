using UnityEngine;

public class PlayField : MonoBehaviour {

  public const int workWidth = 960;
  public const int workHeight = 477;

  private Function onMouseMove;
  private Function onMouseDown;
  private Function onMouseUp;
  private Function onMouseExit;

  private int mapWidth, mapHeight;
  private float initialFingersDistance;
  private float initialZoom;
        
  public PlayField() {

  }

  public float Zoom {
    get { return this.transform.localScale.x / 100; }
    set {
      // The zoom is clamped to between 1/1.2 (about 0.833) and 1.5. For example, a request of 2
      // becomes 1.5.
      value = Mathf.Max(value, 1.0f / 1.2f);
      value = Mathf.Min(value, 1.5f);
      // The sprite uses 100 pixels per unit, so a scale of 100 makes one map pixel one parent unit
      // at zoom 1.
      transform.localScale = new Vector3(value * 100, value * 100, 1);
      // Moves the parent so the scaled map stays aligned with the top left of the work area; the
      // height here is the screen's, not workHeight.
      transform.parent.localPosition = new Vector3(
        (mapWidth * value - workWidth) / 2, 
        (mapHeight * value - Game.Height) / -2);
      // Setting the current position again puts it back inside the bounds for the new map size.
      SetMapPos(GetMapPosX(), GetMapPosY());
    }
  }

	// Use this for initialization
  private void Start()
  {	
	}

	private void Update() {
    int i = 0;
    // Only the second touch is checked. Its Began phase records the start of a pinch, and every
    // later phase rescales.
    foreach (Touch touch in Input.touches) {
      ++i;
      if (i == 2) {
        if (touch.phase == TouchPhase.Began) {
          // Cache the position and zoom level when the user starts pinching
          initialFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
          initialZoom = Zoom;
        }
        else {
          // Pinching in progress, update the zoom level
          float currentFingersDistance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
          // For example, fingers that started 200 px apart and are now 300 px apart turn a zoom of
          // 1 into 1.5.
          Zoom = initialZoom * (currentFingersDistance / initialFingersDistance);
        }
      }
    }
    if (Input.GetKey(KeyCode.U)) {
      // The step is per frame, so the zoom speed depends on the frame rate.
      Zoom += 0.002f;
    }
    else if (Input.GetKey(KeyCode.I)) {
      Zoom -= 0.002f;
    }
  }

  public void SetMap(Texture2D map) {
    mapWidth = map.width;
    mapHeight = map.height;

    GetComponent<SpriteRenderer>().sprite =
      Sprite.Create(
        map,
         new Rect(0, 0, mapWidth, mapHeight),
         new Vector2(0.5f, 0.5f),
         100
       );
    Zoom = 1;
  }

  /// <summary>
  /// Clamps the top-left offset so the map covers the work area. For a 1200-wide map at zoom 1, x
  /// stays within -240 to 0: 10 becomes 0, and -300 becomes -240. If the scaled map is narrower
  /// than the work area, the max check runs last and x ends at the positive max. Returns true only
  /// when the position changed.
  /// </summary>
  public bool SetMapPos(float newX, float newY) {
    var min = new Vector2(0,0);
    if ( min.x < newX ) { newX = min.x; }
    if ( min.y < newY ) { newY = min.y; }
    var max = new Vector2(workWidth - (mapWidth*Zoom), workHeight - (mapHeight*Zoom));
    if ( max.x > newX) { newX = max.x; }
    if ( max.y > newY ) { newY = max.y; }
    // y is stored negated and GetMapPosY negates it back, so callers use a y that grows downward.
    var pos = new Vector3(newX, -newY, 25);
    if (pos != transform.localPosition) {
      transform.localPosition = pos; return true; 
    }
    return false;
  }

  /// <summary>
  /// Converts the pointer to world space and shifts and flips it into work-area coordinates. It
  /// then divides by Zoom and removes the scaled map offset, giving a point in unscaled map pixels.
  /// </summary>
  public Vector3 GetMousePos() {
    var v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    v.x += workWidth / 2;
    v.y *= -1;
    v.y += 300;
    v.x /= Zoom;
    v.y /= Zoom;    
    return new Vector3(v.x - GetMapPosX()/Zoom, v.y - GetMapPosY()/Zoom);
  }

  public float GetMapPosX() {
    return this.transform.localPosition.x;
  }

  public float GetMapPosY() {
    return -this.transform.localPosition.y;
  }

  private void OnMouseExit() {
    if (onMouseExit != null) { onMouseExit(); }
  }

  /// <summary>
  /// OnMouseOver runs every frame the pointer is over the collider, so onMouseMove fires even
  /// without movement.
  /// </summary>
  private void OnMouseOver() {
    if (onMouseMove != null) { onMouseMove(); }
  }

  private void OnMouseDown() {
    if (onMouseDown != null) { onMouseDown(); }
  }

  private void OnMouseUp() {
    if (onMouseUp != null) { onMouseUp(); }
  }

  public void setOnMouseUp(Function func) {
    onMouseUp = func;
  }

  public void setOnMouseDown(Function func) {
    onMouseDown = func;
  }

  public void setOnMouseMove(Function func) {
    onMouseMove = func;
  }

  public void setOnMouseExit(Function func) {
    onMouseExit = func;
  }
}
