/// <summary>
/// Per-run character values: base movement and HP figures, current state, and counters shown at
/// game over. Fields marked as unused in their comments are kept for layout only.
/// </summary>
public class Stat {
	public int   nCharMaxHP;			// 캐릭터 최대 HP
	public int   nReduceHPPerSec;		// 매 초당 HP 감소율
	public float fVelMove;				// 러닝맨 이동 속도 
	public float fVelFall;				// 낙하 속도 초기값
	public float fVelFallTerminal;		// 낙하 터미널 속도
	public float fVelDash;				// 주먹 낙하 속도
	public float fAccFall;				// 낙하 가속도
	public int nAttackPower;			// 공격력 현재 데미지 * 1 ~ 공격력
	public float fIncHPByPotion;		// 물약 먹었을 때 체력 양 비율로서.
		
	public float fIncBuffTimeByLevel;	// 레밸 강화 정보남아있따.
	public int nIncSuperDiveDistanceByLevel;
	
	public float fNowHP;				// 현재 HP
	public float fElapsedTime;			// 게임 오버 스크린에 보여지는 유틸
	public float fNowVelFall;			// 현재 속도
	public bool  bSeeRight = false;		// 러닝맨이 왼쪽 보고 있는지 오른쪽 보고 있는지 -_-;
	public float fTransparentBodyTime;	// 몸이 투명이였다가 다시 정상 상태가 되는 시간.
	public int nGameHeight;				// not use
	public float fBlockScore;
		
	public int   nGoldGain;				// 골드 얻은 양
	public int   nScore;				// 총점
	public int   nBlockBreak;			// 블록 깬거
	public int   nDistance;				// 떨어진 거리
	public int   nFeverCnt;				// 피버타임 진행 한거
		
	public bool  bAttackedByObstacle;	// 낙하물에 맞았는가. 이거 안한거.
	public int nBuffBoxCnt;				// 버프 박스 먹은 총갯수. 안함
		
	public bool  bGain180GoldInFeverTime;	// 골드 추가 획득
	public int nStarightDown;				// 일직선 쌔리는 횟수.
	public bool bGetNotE;				// 획득한 피버 글자 중에 이 글자 있나 없나.
	public bool bSelectBooster;			// 부스터 사용했나 안했나
	public bool bSuperBooster;			// 슈퍼 부스터 사용했나 안했나
	public bool bItemGained;			// 아이템으로 획득했나 안했나 도달거리 기록 획득.
	
	public int FeverOrder;
}
