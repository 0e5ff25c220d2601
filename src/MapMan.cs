/*
 * Builds a level from a byte map and keeps a window of m_nPreparedRow rows of spawned blocks and
 * items over it. Callers pass absolute map rows, while m_aObjMap is indexed by row minus
 * m_nMapViewY. After SetNewGame, UpdateFrame advances block breaking, attracted items and one
 * drop. It also recycles the top row into a new bottom row as scrolling pushes lines off screen.
 * SetFeverMode rewrites the rows below the window into a fever section.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class MapMan : MonoBehaviour {
	/// <summary>
	/// Number of rows with live objects at once; m_aObjMap has this many rows, and each recycle
	/// shifts them up by one.
	/// </summary>
	private int m_nPreparedRow = 13;
	private int m_nStartLinePad = 3;
	private List<AttractedObj> m_lObjAttracted = new List<AttractedObj>();
	public GameObject m_prefBlock = null;
	public GameObject m_prefMapObject = null;
	private int[] m_anPropFever = new int[] { 10, 10, 10, 10, 10 };
	private byte[,] m_anMap;                    // 맵 데이타
	private GameObject[,] m_aObjMap;			// 맵 오브젝트
	private int m_nHaveToScroll;				// 얼마만큼  스크롤되어야 하는지
	private int m_nMapSizeY;					// 맵 세로 크기
	private int m_nMapViewY;					// 맵 보고 있는 시작지점
	private int m_nFirstLinePY;					// 가장 위 라인 Y Pixel
	
	private GameObject m_objDrop;				// 조금 이동할 필요가 있는 오브젝트. (떨어진다거나 )
	private float m_fDropSpeed;					
	private float m_fTargetToDrop;					// 목표 이동거리
	
	private bool m_bFeverMode;					// 피버 타임 상태 확인
	
	private Transform trfFullScreen;
	public int GetStartLinePad() { return m_nStartLinePad; }
	void Awake() {
		m_aObjMap = new GameObject[m_nPreparedRow, GameConfig.nBlockColCnt];
		
		for (int i = 0; i < m_nPreparedRow; ++i) {
			for (int j = 0; j < GameConfig.nBlockColCnt; ++j)
				m_aObjMap[i, j] = null;
		}
		trfFullScreen = GameObject.FindGameObjectWithTag("FullScreenAnchor").transform;
	}

	/// <summary>
	/// Spawns window slot (nY, nX) from map row m_nMapViewY + nY at pixels (nPX, nPY), destroying
	/// whatever was there. Some codes are rewritten in m_anMap so the map matches what was shown.
	/// </summary>
	void DrawObject(int nY, int nX, int nPY, int nPX) {
		if (m_aObjMap[nY, nX] != null) {
			Destroy(m_aObjMap[nY, nX]);
			m_aObjMap[nY, nX] = null;
		}
		Byte byCur = m_anMap[m_nMapViewY + nY, nX];


		// Code 100 survives only once the view has moved past m_nPreparedRow rows, and then with a
		// 200 in 1000 chance. Otherwise the cell is emptied here and in the map.
		if (byCur == 100) {
			if (m_nMapViewY > m_nPreparedRow && UnityEngine.Random.Range(0, 1000) < 200) byCur = 100;
			
			else {
				byCur = 0;
				m_anMap[m_nMapViewY + nY, nX] = 0;
			}
		}

		ResManager.ObjectType eType = ResManager.GetObjectType(byCur);
		switch (eType) {
			case ResManager.ObjectType.Block:
				m_aObjMap[nY, nX] = Utils.Instant(m_prefBlock, new Vector3(nPX, nPY + GameConfig.nBlockSize / 2, GameConfig.zBlock), trfFullScreen);
				
				BlockInfo blkCur = ResManager.GetBlockInfo(byCur);
				m_aObjMap[nY, nX].GetComponent<Block>().SetBlockInfo(byCur, blkCur.MaxHP);
				break;
			case ResManager.ObjectType.Gold:
			{
				// Outside fever mode each gold cell is rerolled: 150 in 1000 become code 61 and
				// the rest 60. The animation name then reads, for example, Gold60.
				if(!m_bFeverMode)
				{
					if(UnityEngine.Random.Range(0, 1000) < 150)
					{
						byCur = 61;
						m_anMap[m_nMapViewY + nY, nX] = 61;
					}
					else
					{
						byCur = 60;
						m_anMap[m_nMapViewY + nY, nX] = 60;
					}
				}
				m_aObjMap[nY, nX] = Utils.Instant(m_prefMapObject, new Vector3(nPX, nPY, GameConfig.zObject), trfFullScreen);
				string strAnimName = string.Format("{0}{1}", eType.ToString(), byCur);
				m_aObjMap[nY, nX].GetComponent<exSpriteAnimation>().Play(strAnimName);
			} break;
			case ResManager.ObjectType.Potion:
			case ResManager.ObjectType.BuffBox:
			case ResManager.ObjectType.Trap:
				m_aObjMap[nY, nX] = Utils.Instant(m_prefMapObject, new Vector3(nPX, nPY, GameConfig.zObject), trfFullScreen);
				string strAnimPotion = string.Format("{0}{1}", eType.ToString(), byCur);
				m_aObjMap[nY, nX].GetComponent<exSpriteAnimation>().Play(strAnimPotion);
				break;
			case ResManager.ObjectType.FeverLetter:
			{
				// Weighted pick: fRand in [0, 1) is compared with running sums divided by the
				// total. With all weights at 10 the sum is 50. fRand 0.45 passes bounds 0.2 and
				// 0.4 and stops at 0.6, so byNum is 2, Fever_03 plays and the cell becomes 103.
				int nSum = 0, nStart = 0;
				for(int i = 0; i < 5; i++)
					nSum += m_anPropFever[i];
				
				float fRand = UnityEngine.Random.Range(0, 10000) / 10000.0f;
				byte byNum = 0;
				for(byte i = 0; i < 5; i++)
				{
					nStart += m_anPropFever[i];
					if(fRand < (float)nStart / nSum)
					{
						byNum = i;
						break;
					}
				}
				
				m_aObjMap[nY, nX] = Utils.Instant(m_prefMapObject, new Vector3(nPX, nPY, GameConfig.zObject), trfFullScreen);
				exSpriteAnimation a = m_aObjMap[nY, nX].GetComponent<exSpriteAnimation>();
				a.Play(string.Format("Fever_{0:d2}", byNum + 1));
				m_anMap[m_nMapViewY + nY, nX] = (byte)(100 + byNum + 1);
			}
				break;
		}
	}

	/// <summary>
	/// Loads Jsons/Maps/map with nMapNo + 1 in four digits, then fills rows of nBlockColCnt bytes
	/// starting at row m_nStartLinePad. With 5 columns, 10 bytes fill rows 3 and 4, and m_nMapSizeY
	/// becomes 5.
	/// </summary>
	void ReadMapData(int nMapNo)
	{
		string strFileName = string.Format("Jsons/Maps/map{0:d4}", nMapNo + 1);
		TextAsset fileMap = Resources.Load(strFileName) as TextAsset;

		int nDataCount = fileMap.bytes.GetLength(0);
		byte[] abyData = new byte[nDataCount];

		m_anMap = new byte[GameConfig.nMaxMapBufferLine, GameConfig.nBlockColCnt];

		System.Array.Copy(fileMap.bytes, abyData, nDataCount);

		for(int i = 0; i < nDataCount; ++i)
		{
			int nPosY = i / GameConfig.nBlockColCnt +  m_nStartLinePad;
		    
			int nPosX = i % GameConfig.nBlockColCnt;
			m_anMap[nPosY, nPosX] = abyData[i];

			m_nMapSizeY = nPosY + 1;
		}
	}

	/// <summary>
	/// Draws the first m_nPreparedRow rows from near the top of the screen downward, one block size
	/// per step, with x starting at the leftmost column's center.
	/// </summary>
	public void SetNewGame(int nMapNo) {
		ReadMapData(nMapNo);
		
		m_nMapViewY = 0;
		m_nHaveToScroll = 0;
		m_lObjAttracted.Clear();
		int nPY = GameConfig.nGameHeight / 2 - GameConfig.nBlockSize;
		int nPX = -GameConfig.nGameWidth / 2 + GameConfig.nBlockSize / 2;
		m_nFirstLinePY = nPY;
		for (int i = 0; i < m_nPreparedRow; ++i) {
			for (int j = 0; j < GameConfig.nBlockColCnt; ++j) {
				DrawObject(i, j, nPY, nPX);
				nPX += GameConfig.nBlockSize;
			}
			nPY -= GameConfig.nBlockSize;
			nPX = -GameConfig.nGameWidth / 2 + GameConfig.nBlockSize / 2;
		}
	}

	public void SetScroll(int nScroll) {
		m_nHaveToScroll = nScroll;
	}

	public bool IsBlock(int nY, int nX)
	{
		if (ResManager.ObjectType.Block == ResManager.GetObjectType(m_anMap[nY, nX]))
			return true;
		return false;
	}

	public bool CanGoThrough(int nY, int nX)
	{
		if(!IsBlock(nY, nX) || IsHPZeroBlock(nY, nX)) 
			return true;
		return false;
	}

	/// <summary>
	/// Returns false for rows past the window or for empty slots, so only spawned blocks count as
	/// broken. An nY below m_nMapViewY would give a negative slot index.
	/// </summary>
	public bool IsHPZeroBlock(int nY, int nX)
	{
		if(nY - m_nMapViewY >= m_nPreparedRow || m_aObjMap[nY - m_nMapViewY, nX] == null) 
			return false;
		Block b = m_aObjMap[nY-m_nMapViewY, nX].GetComponent<Block>();
		if(null != b && b.GetBlockHP() <= 0)
		    return true;
		return false;
	}

	public int ReduceBlockHP(int nY, int nX, int nReduceAmount)
	{
		if (!IsBlock(nY, nX)) return 0;
		if (m_aObjMap[nY - m_nMapViewY, nX] == null) return 0;
		if (m_aObjMap[nY - m_nMapViewY, nX].GetComponent<Block>() == null) return 0;
		return m_aObjMap[nY - m_nMapViewY, nX].GetComponent<Block>().ReduceHP(nReduceAmount);
	}

	public byte GetObjectCode(int nY, int nX)
	{
		return m_anMap[nY, nX];
	}

	public void DestroyMapObj(int nY, int nX) {
		m_anMap[nY, nX] = 0;
		Destroy(m_aObjMap[nY-m_nMapViewY, nX]);
		m_aObjMap[nY-m_nMapViewY, nX] = null;
	}

	/// <summary>
	/// 매 프레임마다 호출되는 UpdateFrame
	/// </summary>
	public void UpdateFrame(Vector3 v3Player) {

		// Each step moves at most the remaining distance, so the object stops exactly one block
		// lower and is released once under 0.001 is left.
		if(null != m_objDrop)
		{
			if (Mathf.Abs(m_fTargetToDrop) <= .001)
				m_objDrop = null;
			else
			{
				float fMove = Mathf.Min(m_fDropSpeed * Time.deltaTime, m_fTargetToDrop); 
				Utils.TranslateY(m_objDrop.transform, -fMove);
				m_fTargetToDrop -= fMove;
			}
		}
		//끌려가는 아이템 끌어오기
		Vector2 v2Player = new Vector2(v3Player.x, v3Player.y);
		
		// Walking backwards lets RemoveAt drop destroyed items without skipping the next one.
		// Speed starts at 2500 pixels per second and grows by 1000 per second while under 3000, so
		// it passes 3000 after about half a second.
		for (int i = m_lObjAttracted.Count - 1; i >= 0; i--) {
			AttractedObj ao = m_lObjAttracted[i];
			if (ao.obj == null)
				m_lObjAttracted.RemoveAt(i);
			else {
				Vector2 v2Obj = new Vector2(ao.obj.transform.position.x, ao.obj.transform.position.y);
				Vector2 v2Dir = v2Player - v2Obj;
				v2Dir.Normalize();
				
				v2Dir = v2Dir * ao.fVel * Time.deltaTime;
				
				if (ao.fVel < 3000)
					ao.fVel += Time.deltaTime * 1000;

				Utils.TranslateXY(ao.obj.transform, v2Dir.x, v2Dir.y);
			}
		}

		for (int i = 0; i < m_nPreparedRow; ++i) {
			
			for(int j = 0; j < GameConfig.nBlockColCnt; ++j) {

				if (m_aObjMap[i, j] != null) {
					if (IsBlock(m_nMapViewY + i, j)) {
						Block b = m_aObjMap[i, j].GetComponent<Block>();
						if(b.UpdateFrame() == 2) {
							//블럭 파괴
							Destroy(m_aObjMap[i, j]);
							m_anMap[m_nMapViewY + i, j] = 0;
						}
					}
					//플레이어가 땅파면 땅파여야함.
					if (m_nHaveToScroll != 0) {
						Utils.TranslateY(m_aObjMap[i, j].transform, m_nHaveToScroll);
					}
				}
			}
		}

		// The loop makes one pass per block size of scroll, rounded up. Each pass recycles a row
		// only while the top line is above half the screen height plus 10. With a block size of
		// 64, a scroll of 100 gives passes at 100 and 36.
		int nScroll = m_nHaveToScroll;

		//플레이어가 계속 떨어져야하면 스크롤해줌.
		m_nFirstLinePY = m_nFirstLinePY + m_nHaveToScroll;
		while (nScroll != 0) {
			if (m_nFirstLinePY > GameConfig.nGameHeight/2 + 10) {
				for(int i = 0; i < GameConfig.nBlockColCnt; ++i) {
					if (m_aObjMap[0, i] != null) {
						Destroy(m_aObjMap[0, i]);
						m_aObjMap[0, i] = null;
					}
				}
				for(int i = 0; i < m_nPreparedRow-1; ++i) {
					for(int j = 0; j < GameConfig.nBlockColCnt; ++j) {
						m_aObjMap[i, j] = m_aObjMap[i+1, j];
					}
				}

				for(int j = 0; j < GameConfig.nBlockColCnt; ++j) {
					m_aObjMap[m_nPreparedRow-1, j] = null;
				}

				m_nMapViewY++;
					
				// The new bottom row goes m_nPreparedRow blocks below the top line. The top line
				// then moves down a block, since old row 1 is now row 0.
				int nPY = m_nFirstLinePY - GameConfig.nBlockSize * m_nPreparedRow;
				int nPX = -GameConfig.nGameWidth / 2 + GameConfig.nBlockSize / 2;
				for (int j = 0; j < GameConfig.nBlockColCnt; ++j) {
					DrawObject(m_nPreparedRow-1, j, nPY, nPX);
					nPX += GameConfig.nBlockSize;
				}
				m_nFirstLinePY = m_nFirstLinePY - GameConfig.nBlockSize;
					
			} 
			nScroll -= GameConfig.nBlockSize;
			nScroll = Math.Max(0, nScroll);
		}
		
		// The scroll is used up here, so it must be set again for each frame it applies to.
		m_nHaveToScroll = 0;
	}

	/// <summary>
	/// Moves a cell's item to the attraction list and clears its map code and slot, so redraws and
	/// scrolling leave it alone. Without a dive, any non-empty cell other than a block or trap
	/// qualifies; during a dive, only potions do. Columns outside 0 to 4 and potions with a nonzero
	/// PoisonedTime are skipped.
	/// </summary>
	public void AddAttractedObject(int nY, int nX, bool bIsDive) {

		if (!bIsDive)
		{
			if (nX < 0 || nX > 4) {
				return;
			}
			if (m_anMap[nY, nX] != 0 && ResManager.ObjectType.Block != ResManager.GetObjectType(m_anMap[nY, nX])
				&& ResManager.ObjectType.Trap != ResManager.GetObjectType(m_anMap[nY, nX]))
			{
				if(ResManager.ObjectType.Potion == ResManager.GetObjectType(m_anMap[nY, nX]) && 0.0001f < Math.Abs(ResManager.GetPotionInfo(m_anMap[nY, nX]).PoisonedTime))
				{
					return;
				}
				AttractedObj ao = new AttractedObj();
				ao.fVel = 2500.0f;
				ao.obj = m_aObjMap[nY - m_nMapViewY, nX];
				ao.nObjCode = m_anMap[nY, nX];

			    m_lObjAttracted.Add(ao);

			    m_anMap[nY, nX] = 0;
				m_aObjMap[nY - m_nMapViewY, nX] = null;
			}
		}
		else
		{
			if (nX < 0 || nX > 4) {
				return;
			}
			
			if (m_anMap[nY, nX] != 0 && ResManager.ObjectType.Potion == ResManager.GetObjectType(m_anMap[nY, nX]))
			{
				if(ResManager.ObjectType.Potion == ResManager.GetObjectType(m_anMap[nY, nX]) && 0.0001f < Math.Abs(ResManager.GetPotionInfo(m_anMap[nY, nX]).PoisonedTime))
				{
					return;
				}
				AttractedObj ao = new AttractedObj();
				ao.fVel = 2500.0f;
				ao.obj = m_aObjMap[nY - m_nMapViewY, nX];
				ao.nObjCode = m_anMap[nY, nX];

			    m_lObjAttracted.Add(ao);

			    m_anMap[nY, nX] = 0;
				m_aObjMap[nY - m_nMapViewY, nX] = null;
			}	
		}
	}

	public bool HaveAttractedObjs() {
		if (m_lObjAttracted.Count == 0)
			return false;
		return true;
	}
	
	/// <summary>
	/// Removes and returns the attracted items within half a block of v3Player, measured by local
	/// position; the others stay for later frames.
	/// </summary>
	public List<AttractedObj> GetFullAttractedObj(Vector3 v3Player) {
		
		List<AttractedObj> lObjAttract = new List<AttractedObj>();
		lObjAttract.Clear();
		//끌려가는 아이템 끌어오기
		Vector2 v2Player = new Vector2(v3Player.x, v3Player.y);
		
		for (int i = m_lObjAttracted.Count - 1; i >= 0; i--) {

		    Vector2 v2Obj = new Vector2(m_lObjAttracted[i].obj.transform.localPosition.x, m_lObjAttracted[i].obj.transform.localPosition.y);
			Vector2 v2Dir = v2Obj - v2Player;
			float fMag = v2Dir.magnitude;
			if (fMag <= GameConfig.nBlockSize /2 ) {
				lObjAttract.Add(m_lObjAttracted[i]);
				m_lObjAttracted.RemoveAt(i);
			}
		}
		
		return lObjAttract;
	}

	/// <summary>
	/// Only one drop runs at a time, and a new call replaces it. The object falls one block at 1.3
	/// times fVelDash.
	/// </summary>
	public void  DropObject(int nY, int nX, float fVelDash)
	{
		m_objDrop = m_aObjMap[nY - m_nMapViewY, nX];
		m_fDropSpeed = fVelDash * 1.3f;
		m_fTargetToDrop = GameConfig.nBlockSize;
	}
	
	public void SetDelayBreak(int nY, int nX, float fDelay) {
		m_aObjMap[nY - m_nMapViewY, nX].GetComponent<Block>().SetDelayBreak(fDelay);
		
	}
	
	public void SetHWave(int nY, int nX, float fWaveDelay) {
		m_aObjMap[nY - m_nMapViewY, nX].GetComponent<Block>().SetHWave(fWaveDelay);
	}
	
	public void SetVWave(int nY, int nX, float fWaveDelay) {
		m_aObjMap[nY - m_nMapViewY, nX].GetComponent<Block>().SetVWave(fWaveDelay);
	}
	
	/// <summary>
	/// Searches downward, starting m_nPreparedRow rows below nY and so outside the spawned window.
	/// It looks for a row with no potion, gold or buff box within one row, whose cell and the cell
	/// below hold nothing or a block. It writes code 1 above the cell. It then writes 42 when
	/// Range(0, 100) exceeds 70, which happens for 29 of 100 values, and 81 otherwise. Past
	/// nMaxMapBufferLine it gives up.
	/// </summary>
	public void SetDynamicTrap(int nY, int nX) {
	
		nY = nY + m_nPreparedRow;
		
		while(true)
		{
			if(       nY > 2
				&&    nY < GameConfig.nMaxMapBufferLine - 10
				&& !IsExistObjOnThePeriphery(nY, ResManager.ObjectType.Potion)
				&& !IsExistObjOnThePeriphery(nY, ResManager.ObjectType.Gold)
				&& !IsExistObjOnThePeriphery(nY, ResManager.ObjectType.BuffBox))
			{
				ResManager.ObjectType eType = ResManager.GetObjectType(m_anMap[nY, nX]);
				ResManager.ObjectType eTypeNext = ResManager.GetObjectType(m_anMap[nY + 1, nX]);

				if(eType == ResManager.ObjectType.Null || eType == ResManager.ObjectType.Block)
				{
					if(eTypeNext == ResManager.ObjectType.Null || eTypeNext == ResManager.ObjectType.Block)
					{
						m_anMap[nY - 1, nX] = 1;

						// 함정에 대해서 7 : 3으로 설정하도록 수정함. 얘는 몬스터가 아니기 때문에!
						if(UnityEngine.Random.Range(0, 100) > 70)
							m_anMap[nY, nX] = 42;
						else
							m_anMap[nY, nX] = 81;

						break;
					}
				}
			}
			nY++;
			// 없을시 추가 실패
			if(nY > GameConfig.nMaxMapBufferLine)
				return;
		}
	}
	
	/// <summary>
	/// Checks rows y - 1 to y + 1 across all columns; y must leave both neighboring rows inside the
	/// map.
	/// </summary>
	public bool IsExistObjOnThePeriphery(int y, ResManager.ObjectType existObj)
	{
		bool bExist = false;
		for(int h = -1;h < 2; h++)
		{
			for(int i = 0; i < GameConfig.nBlockColCnt; i++)
			{
				if(ResManager.GetObjectType(m_anMap[y + h, i]) == existObj)
				{
					bExist = true;
					break;
				}
			}
			if(bExist) break;
		}
		return bExist;
	}
	
	public Vector3 GetObjPos(int nY, int nX)
	{
		return m_aObjMap[nY - m_nMapViewY, nX].transform.localPosition;
	}
	public void ClearIcicle()
	{
		for(int h = 0;h < m_nPreparedRow; h++)
		{
			for(int i = 0; i < GameConfig.nBlockColCnt; i++)
			{
				if((ResManager.GetObjectType(m_anMap[h + m_nMapViewY, i]) != ResManager.ObjectType.Block) || IsHPZeroBlock(h + m_nMapViewY, i))
				{
					m_anMap[h + m_nMapViewY, i] = 0;
					if(m_aObjMap[h, i] != null)	Destroy(m_aObjMap[h, i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Always resets the letter weights. On entering fever mode, intact blocks in the window take
	/// nUltimatePower damage and break with no delay. Gold and potions other than code 42 go to the
	/// attraction list, and all other cells are emptied.
	/// </summary>
	public void SetFeverMode(bool bFeverMode)
	{
		m_bFeverMode = bFeverMode;
		ResetPropFeverLetter();
		
		if(m_bFeverMode)
		{
			for (int nYIdx = 0; nYIdx < m_nPreparedRow; ++nYIdx) {
				for(int j = 0; j < GameConfig.nBlockColCnt; ++j) {
					if(ResManager.GetObjectType(m_anMap[nYIdx + m_nMapViewY, j]) == ResManager.ObjectType.Block && !IsHPZeroBlock(nYIdx + m_nMapViewY, j)) {
						ReduceBlockHP(nYIdx + m_nMapViewY, j, GameConfig.nUltimatePower);
						SetDelayBreak(nYIdx + m_nMapViewY, j, 0);
					}
					else 	{
						if(ResManager.GetObjectType(m_anMap[nYIdx + m_nMapViewY, j]) == ResManager.ObjectType.Gold
  								|| (ResManager.GetObjectType(m_anMap[nYIdx + m_nMapViewY, j]) == ResManager.ObjectType.Potion && m_anMap[nYIdx + m_nMapViewY, j] != 42))
							AddAttractedObject(nYIdx + m_nMapViewY, j, false);
						
						m_anMap[nYIdx + m_nMapViewY, j] = 0;
						
						if(m_aObjMap[nYIdx, j] != null) Destroy(m_aObjMap[nYIdx, j]);
					}
				}
			}
			
			// Shifts map rows from m_nMapViewY + 1 down by nBaseFeverLine to open room for the
			// fever section. Copying from the bottom up keeps each source row intact until it is
			// copied.
			for(int i = m_nMapSizeY + GameConfig.nBaseFeverLine - 1; i > m_nMapViewY + GameConfig.nBaseFeverLine; --i)
			{	
				for(int j = 0; j < GameConfig.nBlockColCnt; ++j)
				{
					m_anMap[i, j] = m_anMap[i - GameConfig.nBaseFeverLine, j];
				}
			}
			
			int nStartLine = GameConfig.nBaseFeverLine / 30; //타워로 이어지는 부분 ~ 블록의 끝부분까지 
			int nEndLine = GameConfig.nBaseFeverLine / 30;	//블록의 끝나는 부분 ~ 타워에 연결되는 부분 까지.
			int nLetterLine = 7;
			int nColumnCount = 3;
	
			for(int i = 0; i < nStartLine; ++i)
			{
				for(int j = 0; j < GameConfig.nBlockColCnt; ++j)
				{
					m_anMap[i + m_nMapViewY + m_nPreparedRow, j] = 60;
				}
			}
				
			// Picks seven band columns, each 1 or 2 columns away from the previous one.
			int[] anIcicleColumnIdxs = new int[nLetterLine];
			
			for(int i = 0; i < nLetterLine; ++i)
			{
				do {
					anIcicleColumnIdxs[i] = UnityEngine.Random.Range(0, GameConfig.nBlockColCnt);
				} while(i > 0 && (anIcicleColumnIdxs[i - 1] == anIcicleColumnIdxs[i] || Mathf.Abs(anIcicleColumnIdxs[i] - anIcicleColumnIdxs[i-1]) >2));	
			}
			
			// Gives the rows per path segment; the remainder from integer division goes to the
			// last segment. If nBaseFeverLine were 300, lead-in and lead-out would be 10 each,
			// (300 - 20 - 21) / 8 would be 32, and 3 rows would remain.
			int nUnitLine = (GameConfig.nBaseFeverLine - (nStartLine + nEndLine) - nLetterLine * nColumnCount) / (nLetterLine + 1);
			int nRemainLine = GameConfig.nBaseFeverLine;
			nRemainLine -= nStartLine + nEndLine;
			nRemainLine -= nLetterLine * nColumnCount;
			nRemainLine -= nUnitLine * (nLetterLine + 1);
			
			int nCurLetterCount = 0;
			bool bLast = false;
			
			// Each pass writes one path segment and, before the last segment, a three-row band. i
			// advances inside the loop body, and the --i offsets the loop's own increment.
			for(int i = nStartLine; i < GameConfig.nBaseFeverLine - nEndLine; ++i)
			{				
				if(nCurLetterCount == nLetterLine) 
				{ 
					bLast = true; 
					nUnitLine += nRemainLine;
				}
				int nFrontColumn;
				// The first segment starts, and the last segment ends, at a random column that
				// differs from the adjacent band's column.
				if(nCurLetterCount == 0)
				{
					do
					{
						nFrontColumn = UnityEngine.Random.Range(0, GameConfig.nBlockColCnt);
					} while(nFrontColumn == anIcicleColumnIdxs[0]);
				}
				else
				{
					nFrontColumn = anIcicleColumnIdxs[nCurLetterCount - 1];
				}
				int nRearColumn;
				if(bLast)
				{
					do
					{
						nRearColumn = UnityEngine.Random.Range(0, GameConfig.nBlockColCnt);
					} while(nRearColumn == anIcicleColumnIdxs[nLetterLine - 1]);
				}
				else
				{
					nRearColumn = anIcicleColumnIdxs[nCurLetterCount];
				}
				
				for(int j = 0; j < nUnitLine; ++j)	
				{
					for(int k = 0; k < GameConfig.nBlockColCnt; ++k)
					{
						m_anMap[i + m_nMapViewY + m_nPreparedRow, k] = 0;	
					}
				
					// Places one gold per row on a line between the two end columns. Going from
					// column 0 to 3 over 32 rows, row 16 gives 1.5, which rounds to 2, and row 31
					// gives 2.9, which rounds to 3.
					float fDiff = nRearColumn - nFrontColumn;
					fDiff *= j / (float)nUnitLine;
					fDiff = Mathf.Round(fDiff);
				
					m_anMap[i + m_nMapViewY + m_nPreparedRow, (int)(nFrontColumn + fDiff)] = 60;
					
					++i;
				}
			
				if(!bLast)
			    {
				    for(int j = 0; j < nColumnCount; ++j)
				    {
						// The band's edge rows are gold 60 with 61 at the band column; the middle
						// row is all 61.
						if(j == 0 || j == nColumnCount - 1)
						{
					    	for(int k = 0; k < GameConfig.nBlockColCnt; ++k)
				        	{	
				        	    m_anMap[i + m_nMapViewY + m_nPreparedRow, k] = 60;
				    	    
				    	    }	
					        m_anMap[i + m_nMapViewY + m_nPreparedRow, anIcicleColumnIdxs[nCurLetterCount]] = 61;
					        
					        
						}
						else
						{	
						    for(int k = 0; k < GameConfig.nBlockColCnt; ++k)
				            {
				    	        m_anMap[i + m_nMapViewY + m_nPreparedRow, k] = 61;		
				    	    }
				    	    
						}
						
						++i;
				    }
				    
					--i;
				
					++nCurLetterCount;
				}
			}
			
			// Lead-out rows are gold 60 except the last. The last becomes code 1 after any potion
			// or buff box in it is copied down a row, and traps in the row below are cleared.
			for(int i = GameConfig.nBaseFeverLine - nEndLine; i < GameConfig.nBaseFeverLine; ++i)
			{
				if(i == GameConfig.nBaseFeverLine - 1)
				{	
				
					for(int j = 0; j < GameConfig.nBlockColCnt; ++j)
				    {			
				    
				    	if(ResManager.GetObjectType(m_anMap[i + m_nMapViewY + m_nPreparedRow, j]) == ResManager.ObjectType.Potion ||
				     		ResManager.GetObjectType(m_anMap[i + m_nMapViewY + m_nPreparedRow, j]) == ResManager.ObjectType.BuffBox)
						{
							if(ResManager.GetObjectType(m_anMap[i + m_nMapViewY + m_nPreparedRow + 1, j]) != ResManager.ObjectType.Potion ||
				     		ResManager.GetObjectType(m_anMap[i + m_nMapViewY + m_nPreparedRow + 1, j]) != ResManager.ObjectType.BuffBox)
								m_anMap[i + m_nMapViewY + m_nPreparedRow + 1, j] = m_anMap[i + m_nMapViewY + m_nPreparedRow, j];
							
						}
						
						m_anMap[i + m_nMapViewY + m_nPreparedRow, j] = 1;
						
						if(ResManager.GetObjectType(m_anMap[i + m_nMapViewY + m_nPreparedRow + 1, j]) == ResManager.ObjectType.Trap)
							m_anMap[i + m_nMapViewY + m_nPreparedRow + 1, j] = 0;
						
						if(ResManager.GetObjectType(m_anMap[i + m_nMapViewY + m_nPreparedRow + 1, j]) == ResManager.ObjectType.Trap)
							m_anMap[i + m_nMapViewY + m_nPreparedRow + 1, j] = 0;
	
					}		
				}
				else
				{	
					for(int j = 0; j < GameConfig.nBlockColCnt; ++j)
				    {
						m_anMap[i + m_nMapViewY + m_nPreparedRow, j] = 60;
				    }
				}	
			}
		}
	}
		
	public void ResetPropFeverLetter()
	{
		for(int i = 0; i < 5; ++i)
		{
			m_anPropFever[i] = 10;
		}
	}
	
	/// <summary>
	/// With the other letters at 10, a lowered letter's chance falls from 10/50 to 3/43.
	/// </summary>
	public void DownPropFeverLetter(int nLetterNum)
	{
		m_anPropFever[nLetterNum] = 3;
	}
}
