using UnityEngine;

//Ev sahibinin görevi
public class MyHousesc : MonoBehaviour {

    public AudioSource houseSource;
    public AudioClip tickSound; //Onay sesi

    public SpriteRenderer questSprite;
    public Sprite noTick; // Hiçbir onay yok.
    public Sprite OneTick; // 1 onay var.
    public Sprite TwoTick; // 2 onay var. Kapıcının nişanı
    P_Raycast pRay;
    public float Distance;
    bool quest1Bool; // Onay açıklanmasın diye oluşturuldu.
    bool quest2Bool;
    bool pointUP;
    int count; // sayı.
    
    void Start () {
        quest1Bool = true;
        quest2Bool = true;
        questSprite.sprite = noTick; // Hiçbir onay yok.
        count = 0;
        pointUP = true;
        pRay = FindObjectOfType<P_Raycast>();
    }
	
	/* 
	     * Bu kodun çalışma mantığı :
	     *(PointUP) başlangıcda true. (Distance <= 4f) evine uzaklık için. 
	     * PointUP false yapıyor yeniden true yapmazsak sayı 30lara çıkıyor.
	     * eve yaklaşınca eğer Obj component'nin beingCarriedı true olursa
	     * sayıyı 1 artır.
         */

	void Update () {
        Distance = Vector3.Distance(pRay.transform.position, this.transform.position);
        
        if (Distance <= 4f && pointUP && pRay.hit.collider != null) 
        {
            Obj obj = pRay.hit.collider.gameObject.GetComponent<Obj>();

            if (obj != null && obj.beingCarried) 
            {
                pointUP = false;
                count++;
            }

            if (count >= 3 && quest2Bool) //Kapıcının nişanı
            {
                questSprite.sprite = TwoTick;
                houseSource.PlayOneShot(tickSound, 1f);
                quest2Bool = false;
            }
        }

        if(Distance >= 5f)
        {
            pointUP = true;
        }
        if(Distance <= 3f && quest1Bool) // Ev sahibinin nişanı
        {
            questSprite.sprite = OneTick;
            houseSource.PlayOneShot(tickSound, 1f);
            quest1Bool = false;
        }
        
	}
}
