/*
 * Generates and draws a random square tile map of bosiz by bosiz cells, and shows popup messages
 * and handles a few Photon connection callbacks. designmap runs the generation in a fixed order:
 * it scatters and grows trees and mountains, then land (or a small test disc), then carves seas
 * and rivers, then hands cells to owners, removes isolated cells, and finally places gold mines
 * and name markers. All steps read and write the shared grid through gid/pid, gbuild/pbuild and
 * related accessors. The random count of cells grown is kept in the count field. When a seed is
 * given, every Random call between SetRandomSeed and UnsetRandomSeed makes the same map. redrawmap
 * then paints the finished grid into one texture and sizes the border strips to match.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

 

public partial class Main : MonoBehaviour {
 private void setmsg(int i ,String n="",int j=0,int x=-1,int y=0)
  {
      // Only one message is shown at a time, so any earlier object tagged msg is removed before
      // the new one is made.
      Destroy(GameObject.FindGameObjectWithTag("msg"));
      MsgShower se;
      GameObject ne;
      ne=Instantiate(msgshower,new Vector3(0,0,0),Quaternion.identity);
      se=ne.GetComponent<MsgShower>();
      se.msgnr=i;
      if (i==0)
      {if (x>-1)
        {int k=gid(x,y);
         if ((k!=1)&(k!=2))
         {
        if (allids[k]>0)
         {
          se.GC[0].text=" This is: "+ allnames[k];   
          if (allclanids[k]!=0) {se.GC[0].text+=" clan: "+allclannames[k];}
         }
        // An allids value strictly between -100 and -1 gets a name line, plus "(angry)" when that
        // bot's provoker is nonzero. The values -1 and -100 both show just "Enemy".
        if ((allids[k]<(-1))&(allids[k]>(-100)))
         {
           se.GC[0].text=" This is: "+ allnames[k];
           if (allbots[k].provoker!=0) {
             se.GC[0].text+="\n(angry)";
           }
           
         }
        if (allids[k]==(-100))
         {
         se.GC[0].text="Enemy";   
         }
         if (allids[k]==(-1))
         {
         se.GC[0].text="Enemy";   
         }
         }
         else
         {
            if (k==1) {se.GC[0].text="Tree\n(click to cut down)";} else {se.GC[0].text="Mountain\n(click to destroy)";}
         }
         
        }
      }  
      if (i==11)
      {se.GC[11].image=getsprite(j).texture;
       se.GC[11].text=n+ " has joined the game";
      }  
      if (i==8) 
      {se.GC[8].text="New Joker! "+((int)Mathf.Pow(2,jokers)).ToString()+" free soldiers!";
       jokcontent=new GUIContent(((int)Mathf.Pow(2,jokers)).ToString()+" free soldiers!",joktexture);  
      }
      // j is compared with umode to decide whether the local player or someone else won.
      if (i==15) {if (j!=umode) {se.GC[15].text=n+ " HAS WON THE GAME!";} else {se.GC[15].text="YOU HAVE WON THE GAME!";}}
      if (i==23) {
       se.GC[23].text=n;
       se.GC[23].image=sprite[j].texture;
      }
      if (i==24) {
        se.GC[24].text=n;
        // A coin icon is shown only when x is given. It is offset by (0.2, 0.8) within the cell.
        if (x!=-1) {se.ismuntje=true; se.xmunt=x+0.2f; se.ymunt=y+0.8f;}
      }
      if (i==25)
      {se.GC[25].image=getsprite(j).texture;
        se.GC[25].text=n+ " returned to the game!!";
      } 
  }
  private void Resetcam2() {
     // The camera object is switched on just long enough to be placed, then switched off again.
     Cam2gameobject.SetActive(true);
     // With bosiz=18 this gives world=10, so the camera sits at (9,9,-10) with an orthographic
     // size of 10.
     int world=1+(bosiz/2);
     Cam2.transform.position=new Vector3(bosiz/2,bosiz/2,-10);
     Cam2.orthographicSize=1*world;
     Cam2gameobject.SetActive(false);

  }
  /// <summary>
  /// Relabels every cell of group g2 as g1 by scanning the whole grid.
  /// </summary>
  private void mergegroups(int g1,int g2) {
    for (int i=0;i<bosiz;i++) {
     for (int j=0;j<bosiz;j++)
     {if (ggroup(i,j)==g2) {pgroup(i,j,g1);}}
    }
  }
  /// <summary>
  /// Turns an in-range cell that is not a tree or mountain into id i. Only cells that were 0 raise
  /// the shared count field.
  /// </summary>
  private void dogrowgreen(int x,int y,int i,bool checkgroups,int groupnr) {
            
            if ((x>-1)&&(x<bosiz)&&(y>-1)&&(y<bosiz)&&(gid(x,y)!=1)&&(gid(x,y)!=2))
             {if (gid(x,y)==0) {count++;}
              pid(x,y,i);
             }
  }
  /// <summary>
  /// Makes up to 10000 tries. Each try picks a random cell and, if it already has id utogrow,
  /// spreads utogrow around random points near it. It stops once count reaches both nosteps and
  /// min.
  /// </summary>
  private void GROWGREEN(int nosteps,int utogrow,bool checkgroups,bool tree,int min=0) {
            int x,y; int count2=0; int rr,tx,ty;
            count=0;int nor=0;
            do {
             nor++;
             x=UnityEngine.Random.Range(0,bosiz);y=UnityEngine.Random.Range(0,bosiz);
             if (gid(x,y)==utogrow)
             {  int fac;
                // The radius runs from bosiz/10 to bosiz/4. With bosiz=40 and r=5, trees spread 5
                // times (r*r/5) and other ids spread 25 times (r*r).
                int r=UnityEngine.Random.Range(bosiz/10,(bosiz/4)+1);
                if (tree) {fac=(r*r/5);} else {fac=r*r;}
                for (int rn=0;rn<fac;rn++)
                {count2++;
                 rr=r;
                 // Random.Range with ints excludes its upper bound, so the offsets run from -r to
                 // r-1.
                 tx=x+UnityEngine.Random.Range(-rr,rr);ty=y+UnityEngine.Random.Range(-rr,rr);
                 if ((tx>-1)&(tx<bosiz)&(ty>-1)&(ty<bosiz))
                 { int id=gid(tx,ty);
                   if (id==utogrow)
                    {
                      dogrowgreen(tx+1,ty,id,checkgroups,this.ggroup(tx,ty));
                      dogrowgreen(tx-1,ty,id,checkgroups,this.ggroup(tx,ty));
                      dogrowgreen(tx,ty+1,id,checkgroups,this.ggroup(tx,ty));
                      dogrowgreen(tx,ty-1,id,checkgroups,this.ggroup(tx,ty));
                     }  
                 } 
                } 
             }
             // count only grows when a 0 cell is converted. If utogrow is never found, the loop
             // ends only when nor reaches 10000.
             if ((count>=nosteps)&(count>=min)) {break;}
           } while (nor<10000);        
  }
  /// <summary>
  /// Turns any in-range cell with a positive id into a mountain (2), including cells that already
  /// belong to a player.
  /// </summary>
  private void dogrowmount(int x,int y) {
           if ((x>-1)&(x<bosiz)&(y>-1)&(y<bosiz)) 
           {
             if (gid(x,y)>0)
              {
                 pid(x,y,2);
              }  
           }   
  }
  private void GROWMOUNTS(int nosteps) {
         int x,y;
         for (int i=0;i<nosteps;i++) {
            x=UnityEngine.Random.Range(0,bosiz);y=UnityEngine.Random.Range(0,bosiz);
            int id=gid(x,y);
            // Only cells that are already tree or mountain grow further, so mountains spread from
            // the trees scattered earlier.
            if ((id==1) | (id==2)) 
            { pid(x,y,2);
             dogrowmount(x+1,y); dogrowmount(x-1,y); dogrowmount(x,y+1); dogrowmount(x,y-1);                   
            }
         }
  }    
  /// <summary>
  /// Samples 40 random centres at least 3 cells from the edge. For each, it counts cells passing
  /// isi(...,0) in a square of side 2*siz+1 that widens until that count exceeds siz*siz/4 or siz
  /// reaches 7. It keeps the centre with the largest final siz in xriv,yriv.
  /// </summary>
  private void findbigsquare() {
      int x,y,xmax;
      int siz,max;
      xmax=2;
      for (int nor=0;nor<40;nor++)
          { x=UnityEngine.Random.Range(3,bosiz-3);y=UnityEngine.Random.Range(3,bosiz-3);
            siz=3;
            do {
              max=0;
              for (int xx=x-siz;xx<=x+siz;xx++)
                 {for (int yy=y-siz;yy<=y+siz;yy++) 
                    {if (isi(xx,yy,0)) 
                        {max++;}
                     }
                 } 
             // siz is incremented before the while test, so the count for the 7x7 square (siz=3)
             // is compared with 4*4/4 = 4.
             siz++;
            } while (((max<=((siz*siz)/4))) & (siz<7));
            // siz is at least 4 after the loop, so the first sample always beats the starting xmax
            // of 2.
            if (siz>xmax)
             {
                xmax=siz;
                xriv=x;yriv=y;
             }
             
        }     
  }
  private void drawrivers() {
          // One river per 8 cells of board width, and at least one.
          int riv=Mathf.Max(1,bosiz/8);
          for (int nor=0;nor<riv;nor++) 
          {bool cont=true;
           xriv=-1;  findbigsquare();
           if (xriv>-1)
            {int dir=UnityEngine.Random.Range(0,4);int vgo;
             // A 3x3 block of mountain marks the river's source. The centre is at least 3 cells
             // from the edge, so the block stays on the board.
             for (int xx=xriv-1;xx<=xriv+1;xx++) {for (int yy=yriv-1;yy<=yriv+1;yy++) {pid(xx,yy,2);}}
             do
              {
               if ((xriv>-1)&(xriv<bosiz)&(yriv>-1)&(yriv<bosiz))
               {if (isi(xriv-1,yriv,0)&isi(xriv+1,yriv,0)&isi(xriv,yriv-1,0)&isi(xriv,yriv+1,0)) {cont=false;}
                // Trail cells are set to 100 while walking and only turned to 0 afterwards, so the
                // stop test sees the trail as 100 rather than 0.
                pid(xriv,yriv,100);
                vgo=UnityEngine.Random.Range(0,2);
                if (vgo==0) 
                 {vgo=UnityEngine.Random.Range(0,2);
                  // dir blocks one of the four moves (0 no y++, 1 no y--, 2 no x++, 3 no x--),
                  // which makes the walk drift away from that side.
                  if (vgo==0) {if (dir!=0) {yriv++;}} else {if (dir!=1) {yriv--;}}   
                 }
                else
                 {vgo=UnityEngine.Random.Range(0,2);
                  if (vgo==0) {if (dir!=2) {xriv++;}} else {if (dir!=3) {xriv--;}}   
                 } 
               }
               else {cont=false;}
              } while (cont);
             for (int x=0;x<bosiz;x++)  
              {for (int y=0;y<bosiz;y++)  
                 {if (gid(x,y)==100) {pid(x,y,0);}}
              }         
            } 
          } 
  }
  private void findolbeginspot() {int x,y;
   // The current random state is saved and the generator is reseeded from Time.time, so choosing
   // the start spot does not change the seeded map sequence. The saved state is restored at the
   // end.
   xbeg=-1;UnityEngine.Random.State rnd= UnityEngine.Random.state;
   UnityEngine.Random.InitState((int)Time.time);   
    do
    { x=UnityEngine.Random.Range(1,bosiz-1); y=UnityEngine.Random.Range(1,bosiz-1); 
      // The loop repeats until it finds a player0 cell for which isnexttoi holds.
      if (gid(x,y)==player0) { if (isnexttoi(x,y,player0)){xbeg=x;ybeg=y;}}
    } while (xbeg==-1);
   UnityEngine.Random.state=rnd; 
  }
  /// <summary>
  /// Checks the 7x7 window around (x,y) with doisnexttogoldmine. || stops at the first hit.
  /// </summary>
  public bool isnexttogoldmine2(int x,int y) {bool fac=false;
    for (int xx=-3;xx<4;xx++)
     {
       for (int yy=-3;yy<4;yy++)
        {fac=fac||doisnexttogoldmine(x+xx,y+yy);}
     } 
    return fac;
  }
  private void addgoldmines() {
      int x,y,goldmines;
      if (PhotonNetwork.offlineMode)
       {goldmines=(bosiz*bosiz)/60;}
      else {goldmines=(bosiz*bosiz)/30;}
      // Mine gold is drawn from gsmin/2 up to just under 2*gsmin, where gsmin grows by 22 per unit
      // of board size.
      bool can; int count0=0;int gsmin=goldstart+bosiz*22; int c2=0;
      for (int n=0;n<goldmines;n++)
       {can=false;count0=0;
         do { count0++;
             x=UnityEngine.Random.Range(0,bosiz); y=UnityEngine.Random.Range(0,bosiz);   
            if (gid(x,y)>=player0) {can=!isnexttogoldmine2(x,y);} else {can=false;}      
         } while ((!can)&(count0<40));
        if (can) {c2++; pbuild(x,y,2);  pgold(x,y,UnityEngine.Random.Range(gsmin/2,gsmin*2));} 
       }
     if (PhotonNetwork.offlineMode)
     {int x2=0;int y2=0;
      // Offline, the start spot gets an extra mine on a neighbour that passes island. The checks
      // run left, right, below, above, and a later match overrides an earlier one. If none passes,
      // the mine goes at (0,0).
      if (island(xbeg-1,ybeg)) {x2=xbeg-1;y2=ybeg;}
      if (island(xbeg+1,ybeg)) {x2=xbeg+1;y2=ybeg;}
      if (island(xbeg,ybeg-1)) {x2=xbeg;y2=ybeg-1;}
      if (island(xbeg,ybeg+1)) {x2=xbeg;y2=ybeg+1;}
      pbuild(x2,y2,2);  pgold(x2,y2,UnityEngine.Random.Range(goldstart/2,goldstart*2));
     }   
  }
  private bool doisnexttoname(int x,int y) {
       return ((x>-1)&(x<bosiz)&(y>-1)&(y<bosiz)) &&  ((gbuild(x,y)==6)&(gid(x,y)>2));
  }
  /// <summary>
  /// Looks for a name marker (build 6) within 8 cells in each direction. Online it always returns
  /// false.
  /// </summary>
  public bool isnexttoname(int x,int y) {bool fac=false;
    if (PhotonNetwork.offlineMode)
     {for (int xx=-8;xx<9;xx++)
         {for (int yy=-8;yy<9;yy++)
            {fac=fac||doisnexttoname(x+xx,y+yy);}
         }  
     }
    else {fac=false;}
    return fac;
  }
  /// <summary>
  /// Rebuilds namelist and nlpos together, so entry n of each describes the same owned name cell.
  /// Online the lists are left as they are.
  /// </summary>
  public void setnamelist() {
       if (PhotonNetwork.offlineMode) 
       {namelist=new List<string>();   nlpos=new List<Vector3>();
        for (int x=0;x<bosiz;x++)
         {for (int y=0;y<bosiz;y++)
              {if ((gbuild(x,y)==6)&(gid(x,y)>=player0))  {namelist.Add(Names.names[gnoord(x,y)]); nlpos.Add(new Vector3(x,y,0));}
              }
         }  
       }
  } 
  private void addnames() {
      int x,y;
      if (PhotonNetwork.offlineMode) {
      // One name marker per 150 cells, placed only on owned cells with no building and no other
      // name within 8 cells.
      int namemines=(bosiz*bosiz)/150;
      int tnr; bool can; int count0=0;
      bool[] help= new bool[Names.names.Length];
      for (int n=0;n<namemines;n++)
       {can=false;count0=0;
         do {count0++;
             x=UnityEngine.Random.Range(0,bosiz); y=UnityEngine.Random.Range(0,bosiz);   
            if ((gid(x,y)>=player0)&(gbuild(x,y)==0)) {can=!isnexttoname(x,y);} else {can=false;}      
         } while ((!can)&(count0<40));   
        if (can) 
             { pbuild(x,y,6);    
               // Name indices come from player0+noplayers+1 up to the end of Names.names. The help
               // array stops any index from being used twice.
               do {tnr=UnityEngine.Random.Range(player0+noplayers+1,Names.names.Length);}   
               while (help[tnr]);
               help[tnr]=true;
               pnoord(x,y,tnr);
             }   
       }
      } 
  }
  private void designmap(int randi=0)
  { if (randi!=0) {WorldMap.SetRandomSeed(randi);}
    nogroups=0;
    for (int nor=0;nor<(bosiz*bosiz)/7;nor++)
      {this.spreadrandom(1);}
    int nosteps;  
    nosteps=(int)(UnityEngine.Random.Range((bosiz*bosiz)/20f,(bosiz*bosiz)/7f));
    GROWGREEN(nosteps,1,false,true);// Groei Bomen
    for (int nor=0;nor<(bosiz*bosiz)/30;nor++)
      {this.spreadrandom(2);}
    nosteps=(int)(UnityEngine.Random.Range((bosiz*bosiz)/15f,(bosiz*bosiz)/7f));
    GROWMOUNTS(nosteps);
    // With randi==1, only the empty cells with x*x+y*y<7 around the centre become player0 land,
    // giving a small test island.
    if (randi==1) {int rad=5;//Test klein world
     for (int x=-rad;x<rad;x++)
      { for(int y=-rad;y<rad;y++)
           { if (((x*x)+(y*y))<7) 
              { if (gid(x+(bosiz/2),y+(bosiz/2))==0) 
                 {pid(x+(bosiz/2),y+(bosiz/2),player0);}
              }
            
           }    
      }
     }
    else
    { nosteps=UnityEngine.Random.Range((bosiz*bosiz)/17,(bosiz*bosiz)/6);
      for (int nor=0;nor<nosteps;nor++)
      {
         // Each land seed starts a new group number.
         nogroups++;this.spreadrandomnexttotree(player0);
      }
    if (bosiz>30)
     {int xx,yy;
     // On boards wider than 30, up to bosiz/8-1 seas are drawn. Each is a square with a side of
     // bosiz/8 to bosiz/2, in which each cell is cleared with chance (roughness-1)/roughness; for
     // example roughness 4 clears 3 in 4.
     int maxa=UnityEngine.Random.Range(1,bosiz/8); for (int n=0;n<maxa;n++) 
             {xx=UnityEngine.Random.Range(0,bosiz); yy=UnityEngine.Random.Range(0,bosiz);
              int bigsquare=UnityEngine.Random.Range(bosiz/8,bosiz/2);
              int roughness=UnityEngine.Random.Range(4,12);
              for (int i=0;i<bigsquare;i++)
                {for (int j=0;j<bigsquare;j++)
                  { if (UnityEngine.Random.Range(0,roughness)>0)
                     { int sx=xx+i-(bigsquare/2); int sy=yy+j-(bigsquare/2);
                       if ((sx>-1)&(sx<bosiz)&(sy>-1)&(sy<bosiz)) {pid(sx,sy,0);}
                     }  
                  }
                }    
              }
      print("Ik heb "+maxa+ " zeeën getekend.");           
     } 
    nosteps=UnityEngine.Random.Range(10,(int)(bosiz*bosiz*0.4f));                 Debug.Log("nosteps="+nosteps);
    // Land must reach at least a quarter of the board (bosiz*bosiz/4 converted cells), unless the
    // 10000 tries run out first.
    GROWGREEN(nosteps,player0,false,false,((bosiz*bosiz)/4));
    print("count="+count+"   bosiz="+bosiz);
    drawrivers();
    }
    if (PhotonNetwork.offlineMode)
     {int x,y;findolbeginspot();
        for (x=0;x<bosiz;x++) 
         {for (y=0;y<bosiz;y++)
            {if (gid(x,y)==player0) 
              {pnosols(x,y,UnityEngine.Random.Range(1,8));
               pid(x,y,UnityEngine.Random.Range(player0+1,noplayers+player0));
              }
            }
         }
       pnosols(xbeg,ybeg,20);
       pid(xbeg,ybeg,player0);  
       pbuild(xbeg,ybeg,0);
     }
    else
    { int opk=0; 
      for (int x=0;x<bosiz;x++) 
         {for (int y=0;y<bosiz;y++)
            {if (gid(x,y)==player0) 
              {if (opk>2)  {
                    pnosols(x,y,UnityEngine.Random.Range(1,8));
                    pid(x,y,UnityEngine.Random.Range(player0,noplayers+player0));
                  }  
               opk++;
              }
            }
         }
    }   
    // Cells with a positive id but no positive neighbour on any of the four sides are cleared,
    // together with their soldiers. This runs before mines and names are placed, so those never
    // land on a removed cell.
    for (int x=0;x<bosiz;x++) 
    {for (int y=0;y<bosiz;y++)
        {if (gid(y,x)>0) {bool del=true; if (islargerthan0(y-1,x)) {del=false;}
                                              if (islargerthan0(y+1,x)) {del=false;}
                                              if (islargerthan0(y,x-1)) {del=false;}
                                              if (islargerthan0(y,x+1)) {del=false;}
                          if (del) { pid(y,x,0); pnosols(y,x,0);}
                         }
        }
    }
   addgoldmines();
   addnames();
   if (randi!=0) {WorldMap.UnsetRandomSeed();}
  }  
  private bool islargerthan0(int x,int y) {
     // The bounds test comes before && so gid is never called off the board.
     return ((x>-1)&(x<bosiz)&(y>-1)&(y<bosiz)) &&(gid(x,y)>0);
  }
  private void doredrawmap()
  { for (int x=0;x<bosiz;x++)
     {for (int y=0;y<bosiz;y++)
       {draw(x,y,gid(x,y),false);
       }
     }
    // The texture is uploaded to the GPU once, after all cells are drawn, without rebuilding
    // mipmaps.
    TexMain.Apply(false,false);   
  }
  private void setborders(int siz) {
      // Each border strip sits half a cell outside the board. The left and right strips are siz+2
      // long to cover the corners, and the texture scale repeats the texture once per cell along
      // each strip.
      RandU.transform.localScale=new Vector3(siz,1,1); RandU.transform.position=new Vector3(siz/2,siz+0.5f,0);
      RandU.GetComponent<Renderer>().material.SetTextureScale("_MainTex",new Vector2(siz,1));
      RandD.transform.localScale=new Vector3(siz,1,1); RandD.transform.position=new Vector3(siz/2,-0.5f,0);
      RandD.GetComponent<Renderer>().material.SetTextureScale("_MainTex",new Vector2(siz,1));
      RandR.transform.localScale=new Vector3(1,siz+2,1); RandR.transform.position=new Vector3(siz+0.5f,siz/2,0);
      RandR.GetComponent<Renderer>().material.SetTextureScale("_MainTex",new Vector2(1,siz+2));
      RandL.transform.localScale=new Vector3(1,siz+2,1); RandL.transform.position=new Vector3(-0.5f,siz/2,0);
      RandL.GetComponent<Renderer>().material.SetTextureScale("_MainTex",new Vector2(1,siz+2));
      
  }

  private void redrawmap(int i=0)
  { 
    // The texture has 8 pixels per cell. With 8 pixels per unit and a bottom-left pivot, cell
    // (x,y) covers world units x to x+1 and y to y+1, matching the border and camera placement.
    TexMain=new Texture2D(bosiz*8,bosiz*8,TextureFormat.RGB24,false);
    TexMain.filterMode=FilterMode.Point; 
    MainSprite = Sprite.Create(TexMain, new Rect(0.0f, 0.0f, bosiz*8, bosiz*8), new Vector2(0, 0), 8);
    doredrawmap();                                  
    MainMap.GetComponent<SpriteRenderer>().sprite = MainSprite; 
    setborders(bosiz); 
  }

  void OnPhotonRandomJoinFailed()
{     bosiz=18; 
      createroomonserver();// IF ALONE CREATE NEW ROOM
}
void OnPhotonMaxCcuReached()
    {connecttxt="Too many players on server. Try again later.";
    }

void OnJoinedLobby()
{ if ((umode!=0)&&watchingadd&&(!addfrommenu))
    {connecttxt="Resuming game...";
 
     resumegame();
     watchingadd=false;
    }   
  else
  {if ((menumode!=6)&(menumode!=12)&(menumode!=26)&(menumode!=30)) 
    {menumode=0;}
  }
}
}
