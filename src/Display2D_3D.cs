/*
 * Renders the emulator screen as 3D objects. Each frame, Update reads the low byte of every pixel
 * in the static UnityGB.Emulator.pixels buffer. For shades 0, 85 and 170 it shows or hides one
 * spawned object per pixel and shade, then places the camera. Objects are created once and
 * afterwards only moved. Start must allocate the tables before Update runs, and Unity's call order
 * ensures this.
 */
using UnityEngine;
using UnityGB;

[System.Serializable]
public class Display2D_3D : MonoBehaviour
{
    
    UnityGB.Emulator 	csScript;

    public int 			WIDTH 			= 160;
    public int 			HEIGHT 			= 144;
	
	public GameObject 	Pixel3D_0;
	public GameObject   Pixel3D_1;
	public GameObject   Pixel3D_2;
	public GameObject   Pixel3D_3;
	
	public GameObject   _ID_Objet;
	public Camera		_V_Camera;
	
	public int			_Y_End;
	public int			_Y_Camera 		= 144;
	
	//the position of the cube 
	
	public Vector3 		Cube_pos;
	public Quaternion 	Cube_rot;
	
	
	//the pixel table
	public GameObject[] T_pixels_C1;
	public GameObject[] T_pixels_C2;
	public GameObject[] T_pixels_C3;
	public GameObject[] T_pixels_C4;
	
	/// <summary>
	/// Per-pixel state for each shade: 0 means no object yet, 1 shown, and 2 hidden at x = -4000
	/// and kept for reuse.
	/// </summary>
	public uint[] T_C1;
	public uint[] T_C2;
	public uint[] T_C3;
	public uint[] T_C4;
	
	public uint _PTable;
	public uint Cr;

    public float      _V_Zoom;
    public float       _V_Y;

    public int         _V_Tacking     = 0; 

    // Use this for initialization
    public virtual void Start ()
	{
		//init des table
		T_pixels_C1 = new GameObject[ WIDTH * HEIGHT];
		T_pixels_C2 = new GameObject[ WIDTH * HEIGHT];
		T_pixels_C3 = new GameObject[ WIDTH * HEIGHT];
		T_pixels_C4 = new GameObject[ WIDTH * HEIGHT];
		
		T_C1 = new uint[ WIDTH * HEIGHT];
		T_C2 = new uint[ WIDTH * HEIGHT];
		T_C3 = new uint[ WIDTH * HEIGHT];
		T_C4 = new uint[ WIDTH * HEIGHT];

        Cube_rot = Quaternion.identity;
        _V_Y = 200;
        // With _V_Y = 200, every pixel object sits at y = -400.
        _V_Zoom = -(_V_Y * 2);

        _Y_Camera = 144;

        _V_Tacking = 0; 
    }


    public virtual void Update()
  	{

        if (Input.GetKey("escape"))
            Application.Quit();

        // Counts frames while T is held. Bit 2 of the count picks the camera mode, so the mode
        // flips after every four held frames.
        if (Input.GetKey(KeyCode.T))
            _V_Tacking += 1;

        _PTable = 0;

        Vector3 pos;
    
		for(int H=0; H < HEIGHT; H++)
		{
			for(int W=0; W < WIDTH; W++)
			{
				// Only shades 0, 85 and 170 get objects, so any other value leaves the pixel
				// empty.
				Cr = (uint)(UnityGB.Emulator.pixels[_PTable] & 0xFF);
				
				
				// Hiding runs before adding, so a pixel that changed shade loses its old object in
				// the same pass that shows the new one.
				if( T_C1[_PTable] == 1 && Cr != 0)
				{
					_ID_Objet = T_pixels_C1[_PTable];
                    pos = _ID_Objet.transform.position;
                    pos.x = -4000;
                    _ID_Objet.transform.position = pos;
					T_C1[_PTable] = 2;
				}
				
				if( T_C2[_PTable] == 1 && Cr != 85)
				{
					_ID_Objet = T_pixels_C2[_PTable];
                    pos = _ID_Objet.transform.position;
                    pos.x = -4000;
                    _ID_Objet.transform.position = pos;
					T_C2[_PTable] = 2;
				}
				
				if( T_C3[_PTable] == 1 && Cr != 170)
				{
					_ID_Objet = T_pixels_C3[_PTable];
                    pos = _ID_Objet.transform.position;
                    pos.x = -4000;
                    _ID_Objet.transform.position = pos;
					T_C3[_PTable] = 2;
				}
				
				
				// add color 0
				if(Cr == 0 && T_C1[_PTable] != 1)
				{		
					// State 0 creates the object and fixes its row position. State 2 reuses the
					// hidden object and only restores x.
					if( T_C1[_PTable] < 1)
					{
				         _ID_Objet = Instantiate( Pixel3D_3,Cube_pos, Cube_rot ) as GameObject;
                        pos = _ID_Objet.transform.position;
                        pos.y = _V_Zoom;
                        // Rows are 8 units apart, offset by _V_Y, so row 10 sits at z = 280.
                        pos.z = (H << 3) + _V_Y;
                        _ID_Objet.transform.position = pos;

                        T_pixels_C1[_PTable] = _ID_Objet;
					}
					else _ID_Objet = T_pixels_C1[_PTable];
					
					T_C1[_PTable] = 1;

                    pos = _ID_Objet.transform.position;
                    // Columns are mirrored and 8 units apart: column 0 lands at x = 1280 and
                    // column 159 at x = 8.
                    pos.x = (WIDTH - W) << 3;
                    _ID_Objet.transform.position = pos;
                }
				
				//add color 85
				if(Cr == 85 && T_C2[_PTable] != 1)
				{									
					if( T_C2[_PTable] < 1)
					{
				        _ID_Objet = Instantiate( Pixel3D_2,Cube_pos, Cube_rot ) as GameObject;
                        pos = _ID_Objet.transform.position;
                        pos.y = _V_Zoom;
                        pos.z = (H << 3) + _V_Y;
                        _ID_Objet.transform.position = pos;

                        T_pixels_C2[_PTable] = _ID_Objet;
					}
					else _ID_Objet = T_pixels_C2[_PTable];
					
					T_C2[_PTable] = 1;

                    pos = _ID_Objet.transform.position;
                    pos.x = (WIDTH - W) << 3;
                    _ID_Objet.transform.position = pos;

                }
				
				//add color 170
				if(Cr == 170 && T_C3[_PTable] != 1)
				{						
					if( T_C3[_PTable] < 1)
					{
				         _ID_Objet = Instantiate( Pixel3D_1,Cube_pos, Cube_rot ) as GameObject;
                         pos = _ID_Objet.transform.position;
                         pos.y = _V_Zoom;
                         pos.z = (H << 3) + _V_Y;
                         _ID_Objet.transform.position = pos;

                         T_pixels_C3[_PTable] = _ID_Objet;
					}
					else _ID_Objet = T_pixels_C3[_PTable];
					
					T_C3[_PTable] = 1;
                    pos = _ID_Objet.transform.position;
                    pos.x = (WIDTH - W) << 3;
                    _ID_Objet.transform.position = pos;

                }
				
				_PTable++;
			}
		}


        if(((_V_Tacking >> 2) & 1) == 1)
        {
            int yEnd = UnityGB.Emulator._High_Sprite_Y + 20;

            // Out-of-range targets are ignored, and the previous _Y_End is kept.
            if(yEnd > 40 && yEnd < 150)
                _Y_End = yEnd;

            // Moves one step per frame toward the target. Both _Y_End and _Y_End+1 count as
            // arrived, which stops the camera from jittering.
            if(_Y_Camera < _Y_End)
                _Y_Camera++;
            else if(_Y_Camera > _Y_End+1)
                _Y_Camera--;


            pos = _V_Camera.transform.position;
            // For example, _Y_Camera = 100 gives z = 800 - 44*5 = 580, and 144 gives z = 800.
            pos.z = 800 - ( (144-_Y_Camera) * 5);
            pos.y = 0 ;
            _V_Camera.transform.position = pos;

        }
        else
        {
            pos = _V_Camera.transform.position;
            pos.z = 260;
            pos.y = 400;
            _V_Camera.transform.position = pos;
        }



        // Cleared after reading, so the next frame sees only what the emulator writes after this
        // point.
        UnityGB.Emulator._High_Sprite_Y = 0;
	}  //update

}
