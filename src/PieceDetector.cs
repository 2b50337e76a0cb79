/*
 * Turns each frame's Input.touches into a list of recognised pieces. Start picks an analyser from
 * GameManager.productType: Number and Letter types load the screen dimensions from PlayerPrefs, or
 * from the config file on first run, and build the matching Analyse; three other types use a
 * LetterPieceAnalyse that needs no dimensions. Update runs only after m_isInitialized is set and
 * dispatches on the same product type, refilling pieces_trouves that callers read through
 * GetFoundPieces or GetFirstPiece.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Selbenix.M_Detection;
using Selbenix.M_Detection.Core;

  
public class PieceDetector : MonoBehaviour {  

    private Config conf;     
    private Analyse m_analyse;   
    // The KK, phonics and ShapeTogether pieces: their tables live in the new detection
    private LetterPieceAnalyse m_analyseNL;
    
    //Resolution de detection 
    private float globalDimensions_hauteur;
    private float globalDimensions_largeur;
    /// <summary>
    /// Touch array captured by acNbPt for the analysers that take a static array.
    /// </summary>
    private Touch[] ptTouchs;
       
    //Liste des pièces en mode de verification pour la configuration

    private List<Piece> pieces_selbenix; // Config
    private List<Piece> pieces_trouves; //Piece trouvée dans la main

    //Liste des Pieces trouvées lors des precedents cycles
    private List<Piece> pieces_trouves_prec;
    
    /// <summary>
    /// Set only once an analyser exists, that is, with positive dimensions or in a
    /// LetterPieceAnalyse type; Update does nothing until then.
    /// </summary>
    private bool m_isInitialized;

    public TextAsset configFile;

    /// <summary>
    /// Both lists are recreated, so rerunning Start through InitializeAnalyse,
    /// ChangeTypeOfApplication or restartConfig drops earlier detections; a product type not listed
    /// below leaves m_isInitialized unchanged.
    /// </summary>
    void Start () {
    
		pieces_trouves = new List<Piece> ();
        pieces_trouves_prec = new List<Piece>();

        switch(GameManager.productType)
        {
            case NorvovelProductType.Number:
                startNumberConfig();
                break;
            case NorvovelProductType.Letter:
            case NorvovelProductType.LetterLow:
                startLetterConfig();                            
                break;
            case NorvovelProductType.JalbeVel:
            case NorvovelProductType.MagicPhonics:
            case NorvovelProductType.ShapeTogether:
                m_analyseNL = new LetterPieceAnalyse();
                m_isInitialized = true;
                break;
    	}

		
    }

    private void startAnimalsConfig(){

		conf = new ConfigAnimals();

		// When either key is missing, conf.config parses the config file text and on success the
		// dimensions are read back from PlayerPrefs under the same keys; otherwise the stored
		// values are used directly.
		if (!PlayerPrefs.HasKey ("hauteur_pixel") || !PlayerPrefs.HasKey ("largeur_pixel")) {
			if(conf.config(configFile.text)){
				this.globalDimensions_hauteur =PlayerPrefs.GetFloat ("hauteur_pixel");
				this.globalDimensions_largeur =PlayerPrefs.GetFloat ("largeur_pixel");

                PlayerPrefs.Save();
			}
		} 
		else {
			globalDimensions_hauteur = PlayerPrefs.GetFloat("hauteur_pixel");
			globalDimensions_largeur = PlayerPrefs.GetFloat("largeur_pixel");
		}

		this.pieces_selbenix = conf.createPiece ();

		// PlayerPrefs.GetFloat returns 0 for a missing key, so a failed config leaves both
		// dimensions at 0 and the detector uninitialised.
		if(globalDimensions_hauteur > 0 && globalDimensions_largeur > 0)
		{
			// This analyser receives the reference list instead of the dimensions.
			m_analyse = new AnalyseAnimals(pieces_selbenix);

			PlayerPrefs.SetFloat("hauteur_pixel", globalDimensions_hauteur);
			PlayerPrefs.SetFloat("largeur_pixel", globalDimensions_largeur);

			m_isInitialized = true;
		}
		
	}

    /// <summary>
    /// Same dimension loading as above; AnalyseNumbers takes hauteur then largeur.
    /// </summary>
    private void startNumberConfig()
    {
        this.conf = new ConfigNumber();

        if (!PlayerPrefs.HasKey("hauteur_pixel") || !PlayerPrefs.HasKey("largeur_pixel"))
        {
            if (conf.config(configFile.text))
            {
                this.globalDimensions_hauteur = PlayerPrefs.GetFloat("hauteur_pixel");
                this.globalDimensions_largeur = PlayerPrefs.GetFloat("largeur_pixel");

                PlayerPrefs.Save();
            }
        }
        else
        {
            globalDimensions_hauteur = PlayerPrefs.GetFloat("hauteur_pixel");
            globalDimensions_largeur = PlayerPrefs.GetFloat("largeur_pixel");
        }

        this.pieces_selbenix = conf.createPiece();

        if (globalDimensions_hauteur > 0 && globalDimensions_largeur > 0)
        {
            m_analyse = new AnalyseNumbers(globalDimensions_hauteur, globalDimensions_largeur);

			// The values are written back in memory; PlayerPrefs.Save is called only on the
			// config-file path.
			PlayerPrefs.SetFloat("hauteur_pixel", globalDimensions_hauteur);
			PlayerPrefs.SetFloat("largeur_pixel", globalDimensions_largeur);

            m_isInitialized = true;
        }
    }
    private void startLetterConfig()
    {
        this.conf = new ConfigLetter();

        if (!PlayerPrefs.HasKey("hauteur_pixel") || !PlayerPrefs.HasKey("largeur_pixel"))
        {
			if (conf.config (configFile.text))
            {
                this.globalDimensions_hauteur = PlayerPrefs.GetFloat("hauteur_pixel");
                this.globalDimensions_largeur = PlayerPrefs.GetFloat("largeur_pixel");

                PlayerPrefs.Save();
            }
        }
        else
        {
            globalDimensions_hauteur = PlayerPrefs.GetFloat("hauteur_pixel");
            globalDimensions_largeur = PlayerPrefs.GetFloat("largeur_pixel");
        }

		this.pieces_selbenix = conf.createPiece();

		if(globalDimensions_hauteur > 0 && globalDimensions_largeur > 0)
		{	
            m_analyse = new AnalyseLetters(globalDimensions_hauteur, globalDimensions_largeur);

			PlayerPrefs.SetFloat ("hauteur_pixel", globalDimensions_hauteur);
			PlayerPrefs.SetFloat("largeur_pixel", globalDimensions_largeur);

			m_isInitialized = true;
		}
    }
    private void startShapesConfig()
    {
        this.conf = new ConfigShape();

        if (!PlayerPrefs.HasKey("hauteur_pixel") || !PlayerPrefs.HasKey("largeur_pixel"))
        {
			if (conf.config (configFile.text))
            {
                this.globalDimensions_hauteur = PlayerPrefs.GetFloat("hauteur_pixel");
                this.globalDimensions_largeur = PlayerPrefs.GetFloat("largeur_pixel");

                PlayerPrefs.Save();
            }
        }
        else
        {
            globalDimensions_hauteur = PlayerPrefs.GetFloat("hauteur_pixel");
            globalDimensions_largeur = PlayerPrefs.GetFloat("largeur_pixel");
        }

		this.pieces_selbenix = conf.createPiece();

		if(globalDimensions_hauteur > 0 && globalDimensions_largeur > 0)
		{
            // Arguments are passed as hauteur then largeur, matching the AnalyseShapes
            // constructor.
            m_analyse = new AnalyseShapes(globalDimensions_hauteur, globalDimensions_largeur);
	    
			PlayerPrefs.SetFloat ("hauteur_pixel", globalDimensions_hauteur);
			PlayerPrefs.SetFloat("largeur_pixel", globalDimensions_largeur);
			m_isInitialized = true;
		}
    }

    /// <summary>
    /// Stores positive dimensions and reruns Start, so the chosen config takes the branch that
    /// reads them from PlayerPrefs; a zero or negative argument makes the call do nothing.
    /// </summary>
    public void InitializeAnalyse(float height, float width)
    {
		if(height > 0 && width > 0)
		{
        PlayerPrefs.SetFloat("hauteur_pixel", height);
        PlayerPrefs.SetFloat("largeur_pixel", width);
        Start();
    }
    }
    public bool IsInitialized()
    {
        return m_isInitialized;
    }
    void Update () {
    
		if (m_isInitialized)
		{
    switch(GameManager.productType)
    {
        case NorvovelProductType.Number:
            UpdateNumbers();
            break;
        case NorvovelProductType.Letter:
        case NorvovelProductType.LetterLow:    
            UpdateLetters();
            break;
        case NorvovelProductType.JalbeVel:
        case NorvovelProductType.MagicPhonics:
        case NorvovelProductType.ShapeTogether:
            UpdateLettersNL();
            break;
	}
}
	}
    //INIT TOUCH EVENT FUNCTIONS
    //FOR STATIC ARRAY (NUMBERS AND SHAPES)

    private void UpdateNumbers()
    {

        // Refreshes ptTouchs, then the analyser rewrites both lists through ref.
        acNbPt();
        m_analyse.analyseTouchsNumbers(ref pieces_trouves_prec, ptTouchs, ref pieces_trouves, pieces_selbenix);
    }

    private void UpdateLetters()
    {
        // Letter types report at most one piece; p keeps id -1 when nothing is recognised.
        pieces_trouves.Clear();
        Piece p = new PieceLetter();
        m_analyse.analyseTouchsLetters(Input.touches, pieces_selbenix, ref p);

        if(p.id != -1)
        {
            pieces_trouves.Add(p);
        }
 
    }

    private void UpdateLettersNL()
    {
        pieces_trouves.Clear();
        // The position of each available piece in this list becomes the numeric id; IndexOf
        // returns -1 for a letter id not in the list.
        List<string> ids = m_analyseNL.selbenixAvailablePieces.Select(piece => piece.id).ToList();

        foreach (LetterPiece letter in m_analyseNL.getDetectedPiecesFromRealTouches(Input.touches))
        {
            Piece p = new PieceLetter(ids.IndexOf(letter.id), letter.d1, letter.iso, letter.d2) { name = letter.id, NLletter = letter.id, isoNL = letter.iso };
            p.setPointsLetter(letter.ptATouch, letter.ptBTouch, letter.ptCTouch);
            p.ptANL = letter.ptATouch;
            p.ptBNL = letter.ptBTouch;
            p.ptCNL = letter.ptCTouch;
            pieces_trouves.Add(p);
        }
    }

    private void UpdateShapes()
    {
      
        acNbPt();
        m_analyse.analyseTouchsShapes(ref pieces_trouves_prec, ptTouchs, ref pieces_trouves, pieces_selbenix);
    }

    private void UpdateAnimals(){
		acNbPt ();
		m_analyse.analyseTouchsAnimals (ptTouchs, ref pieces_trouves);
	}

    //Accès tableau de points en contact
    private void acNbPt()
    {
        int i = 0;

        foreach (Touch touch in Input.touches)
        {
            if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                i++;    
        }
        // ptTouchs receives the whole Input.touches array, including touches in the Ended or
        // Canceled phase.
        ptTouchs = Input.touches;
    }

    public void ChangeTypeOfApplication(){
        this.Start();
    }

    /// <summary>
    /// Returns the internal list itself, which Update clears and refills every frame.
    /// </summary>
    public List<Piece> GetFoundPieces()
    {
        return this.pieces_trouves;
    }

    /// <summary>
    /// Returns null when nothing was found this frame.
    /// </summary>
    public Piece GetFirstPiece(){
        if(pieces_trouves.Count == 0){
            return null;
        }
        else{
            return this.pieces_trouves[0];
        }
    }
    

    public void restartConfig()
    {
        this.Start();
    }
}
