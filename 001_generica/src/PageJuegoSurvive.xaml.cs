/*
 * Runs one timed round of a symbol-matching card game. Two cards from datosGlobales.mazo are drawn
 * as rings of eight images inside two circles in opposite corners of an absolute layout. The
 * constructor sizes the circles, picks distinct card indices, lays transparent tap buttons over
 * the images and starts a Segundero whose callback, TiempoAcabado, ends the round. Taps on the
 * bottom-right card go through Boton_Clicked, which scores, may add time and calls RedibujarCartas
 * to deal new cards according to config.TipoJuego. At the end, the score is checked against the
 * mode's record, streak, coins and milestones are updated, and a result popup offers replay,
 * shuffle or exit. A rewarded ad gates replays after some repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Essentials;

using generica.Clases;
using System.Threading.Tasks;
using MarcTron.Plugin.Controls;
using MarcTron.Plugin;
using Xamarin.Forms.Shapes;
using Rg.Plugins.Popup.Services;
using System.Globalization;
using Rectangle = Xamarin.Forms.Rectangle;

namespace generica
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PageJuegoSurvive : ContentPage
    {
        /// <summary>
        /// Shared app state passed in by the caller; config, the current player, the deck, screen
        /// sizes and the save and record calls are all reached through it.
        /// </summary>
        DatosGlobales datosGlobales;
        /// <summary>
        /// Indexed [fila, columna]: row 0 is the top-left card and row 1 the bottom-right one;
        /// column 0 is the centre symbol and columns 1 to 7 the ring. DibujarCartas creates the
        /// images once, and later deals only change their Source.
        /// </summary>
        Image[,] matImagenes;
        /// <summary>
        /// Transparent buttons laid over matImagenes with the same bounds, anchor and rotation, so
        /// a tap on a symbol lands on the button whose ClassId encodes that cell.
        /// </summary>
        Button[,] matBotones;

        /// <summary>
        /// Indices into datosGlobales.mazo.Cartas from 0 to 56, drawn pairwise distinct;
        /// ordenCarta1 is shown in row 0 and ordenCarta2 in row 1, while ordenCarta0 only enters
        /// play through the swaps used when TipoJuego is 4.
        /// </summary>
        int ordenCarta1; int ordenCarta2; int ordenCarta0; //Cartas que se comparan y carta que se muestra en el centro para la que hay que acertar alguno de sus símbolos
        /// <summary>
        /// punt2 is the player's score and the one compared with the record; punt1 gains a point on
        /// each penalised wrong tap.
        /// </summary>
        int punt1; int punt2;
        Button marcador1;Button marcador2;

        /// <summary>
        /// Time of the last correct tap; wrong taps within 500 ms after it are not penalised. It
        /// starts at DateTime's default value, so the first wrong tap of the page always counts.
        /// </summary>
        DateTime MomentoAcertado;

        /// <summary>
        /// Width and height of each circular card; anchoImagen, the side of one symbol, is derived
        /// from it as 3/13 of the diameter.
        /// </summary>
        double diametro;
        double anchoImagen;
        const int ALTO_CABECERA_PUBLI = 61;

        /// <summary>
        /// The flag stays set for the whole handler, including the awaited scale animation, so taps
        /// during those 300 ms are dropped rather than queued.
        /// </summary>
        bool pulsando = false; //Con el fin de capturar el interbloqueo por varias pulsaciones simultáneas

        Segundero devTimResolucion;

        /// <summary>
        /// Boton_Clicked only rejects values of 2 or more, so taps are accepted in state 0 as well
        /// as 1.
        /// </summary>
        int estado = -1;//Para evitar los toques cuando se está mostrando el resultado: 0 comenzando, 1 jugando, 2 tiempo acabado

        /// <summary>
        /// Bar along the right edge in the player's colour, handed to every Segundero instance.
        /// </summary>
        Xamarin.Forms.Shapes.Rectangle barra;

        Image imgRejugar;
        Button butRejugar;
        Image imgVideo;
        Image imgMezclar;
        Button butMezclar;
        Image imgSalir;
        Button bSalir;

        MTAdView anuncio;
        DateTime dtUltimaVis;
        /// <summary>
        /// True for TipoJuego 2, 4 and 6; only these modes build the shuffle button and count
        /// repeated games.
        /// </summary>
        bool esTipoJuegoDEBAJO; //Debajo o total
        /// <summary>
        /// Games replayed in a row in the esTipoJuegoDEBAJO modes; once it reaches the configured
        /// thresholds the replay button shows a rewarded ad instead of restarting. The shuffle
        /// button and the reward callback set it back to 0.
        /// </summary>
        int numPartidasRepitiendo;
        /// <summary>
        /// Created only when TipoJuego is 5 or 6, the only modes that call
        /// ControlarCombosTrasAcierto, which is where imgIncremento and lblLog are used.
        /// </summary>
        Image imgIncremento;
        Label lblLog;

        public PageJuegoSurvive(DatosGlobales datosGlobales)
        {
            this.datosGlobales = datosGlobales;

   
            esTipoJuegoDEBAJO = datosGlobales.config.TipoJuego == 2||datosGlobales.config.TipoJuego == 6||datosGlobales.config.TipoJuego == 4;
            // In TipoJuego 5 and 6 quick hits earn extra time; here the flag only decides whether
            // imgIncremento and lblLog are created.
            bool MODO_INCREMENTO = datosGlobales.config.TipoJuego == 5 || datosGlobales.config.TipoJuego == 6;
            InitializeComponent();
            // Preloads a rewarded ad so ShowRewarded in BotonRejugar_Clicked has one ready; the
            // reward handler added next is detached again in OnDisappearing.
            CrossMTAdmob.Current.LoadRewarded("YOUR_ADMOB_REWARDED_AD_UNIT_ID");
            CrossMTAdmob.Current.OnUserEarnedReward += Current_OnRewarded;
            anuncio = new MTAdView();
            anuncio.AdsId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

            dtUltimaVis = DateTime.Now;

            anuncio.AdSize=MarcTron.Plugin.Extra.BannerSize.FullBanner;
            anuncio.BackgroundColor = Color.Yellow;
            // The banner goes into column 0, row 2 of the outer grid, outside the board layout.
            GridMarcoPrincipal.Children.Add(anuncio, 0, 2);

            System.Console.WriteLine("InitializeComponent();");
            // Starting guess: the largest diameter that fits the width or half the board height,
            // where the board height is the screen height minus ALTO_CABECERA_PUBLI.
            diametro = Math.Min(datosGlobales.width, (datosGlobales.height - ALTO_CABECERA_PUBLI) / 2);
            double xE = datosGlobales.width;
            double yE = datosGlobales.height - ALTO_CABECERA_PUBLI;


            barra = new Xamarin.Forms.Shapes.Rectangle();

        	barra.TranslationY = 0;
			barra.TranslationX = datosGlobales.width-50;
            barra.HeightRequest = yE;
            barra.WidthRequest = 50;
            barra.BackgroundColor = datosGlobales.config.JugadorActual.SuColor;
            AbsoluteLyoutTableroJuego.Children.Add(barra);
            double diametroAux = diametro;
            double distancia;

            // Grows the diameter one unit at a time until the top-left and bottom-right circles
            // touch or overlap. Both circles are the same size, so the distance between their
            // centres equals the distance between their corners, (xE - d, yE - d), and they touch
            // when that equals d. Example: width 400 and board height 800 start at 400; at 401 the
            // distance is sqrt(1 + 399²) ≈ 399, below 401, so the loop stops. The do-while always
            // adds at least one unit.
            do //No sé resolver de forma exacta, así que voy probando
            {
                diametroAux = diametroAux + 1;
                double xC = xE - diametroAux; //Coordenadas del centro de la primera elipse, la de abajo
                double yC = yE - diametroAux;
                distancia = Math.Sqrt(yC * yC + xC * xC);
            }
            while (distancia > diametroAux);

            diametro = diametroAux;



            // With this ratio the centre image lands exactly in the middle of the circle: its left
            // offset anchoImagen*10/6 equals 5/13 of d, and adding half its side (1.5/13) gives
            // 6.5/13, half of d.
            anchoImagen = diametro * 3 / 13;

            matBotones = new Button[2, 8];
            matImagenes = new Image[2, 8];
   
            marcador1 = new Button()
            {
                Text = "0",
                FontSize = 32,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White,
                CornerRadius = (int)(anchoImagen/2),
                VerticalOptions = LayoutOptions.End
            };
            // marcador1 is turned upside down so it reads from the opposite side of the device.
            marcador1.Rotation=180;
            marcador2 = new Button()
            {
                Text = "0",
                FontSize = 32,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White,
                CornerRadius = (int)(anchoImagen / 2),
                VerticalOptions = LayoutOptions.Start
            };

            Random rnd = new Random();
            // Next(0, 57) yields 0 to 56; the loops below redraw until all three indices differ.
            ordenCarta1 = rnd.Next(0, 57);
            do
            {
                ordenCarta2 = rnd.Next(0, 57);
            }
            while (ordenCarta1 == ordenCarta2); //Mientras se diferentes, las elijo hasta que se dé
            do
            {
                ordenCarta0 = rnd.Next(0, 57);
            }
            while (ordenCarta0 == ordenCarta2 || ordenCarta1 == ordenCarta0); //Mientras se diferentes, las elijo hasta que se dé

            // Plain white circle behind row 0's card, at the top-left corner of the board.
            Ellipse elipseAux = new Ellipse();
            elipseAux.HeightRequest = diametro;
            elipseAux.WidthRequest = diametro;
            elipseAux.Fill = Brush.White;
            AbsoluteLyoutTableroJuego.Children.Add(elipseAux);

            // Circle behind row 1's card, in the bottom-right corner and outlined in the player's
            // colour; row 1 is the only card whose taps score.
            Ellipse elipseAuxArriba = new Ellipse();
            elipseAuxArriba.TranslationY = datosGlobales.height - ALTO_CABECERA_PUBLI - (diametro);
            elipseAuxArriba.TranslationX = datosGlobales.width - diametro;
            elipseAuxArriba.HeightRequest = diametro;
            elipseAuxArriba.WidthRequest = diametro;
            elipseAuxArriba.Fill = Brush.White;
            elipseAuxArriba.Stroke = datosGlobales.config.JugadorActual.SuBrush;
            elipseAuxArriba.StrokeThickness = 3;
            AbsoluteLyoutTableroJuego.Children.Add(elipseAuxArriba);

			// Images are added before the buttons, so the transparent buttons added later sit
			// above them and receive the taps.
			DibujarCartas();

            if (MODO_INCREMENTO){

                // Starts fully transparent; ControlarCombosTrasAcierto moves it over the tapped
                // symbol and fades it out.
                imgIncremento = new Image() { Source = "masTiempo.png", IsVisible = true };
                AbsoluteLyoutTableroJuego.Children.Add(imgIncremento);
                AbsoluteLayout.SetLayoutBounds(imgIncremento, new Rectangle(5, yE - 130, 50, 50));
                imgIncremento.Opacity = 0;

                lblLog = new Label() { IsVisible = true, FontSize=15 };
                AbsoluteLyoutTableroJuego.Children.Add(lblLog);
                // Top-right label that ControlarCombosTrasAcierto fills only when
                // datosGlobales.ModoDebug is set.
                AbsoluteLayout.SetLayoutBounds(lblLog, new Rectangle(xE-100, 0, 100, 50));

            }
			for(int fila=0;fila<2;fila++)
			{
				for(int columna=0;columna<8;columna++)
				{
					matBotones[fila,columna]=new Button();
					matBotones[fila,columna].BackgroundColor=Color.Transparent;
					matBotones[fila,columna].BorderWidth = 0;
					// ClassId stores fila*8+columna, decoded in Boton_Clicked with /8 and %8; row
					// 1, column 3 gives "11".
					matBotones[fila,columna].ClassId= (fila * 8 + columna).ToString();
					matBotones[fila,columna].Clicked += Boton_Clicked;
				}

                //El botón para pulsar el centro de la carta
                AbsoluteLyoutTableroJuego.Children.Add(matBotones[fila, 0]);
                // Centre button: both offsets are anchoImagen*10/6 from the circle's corner, and
                // row 1 adds the bottom-right circle's offset (width - diametro, board height -
                // diametro).
                AbsoluteLayout.SetLayoutBounds(matBotones[fila, 0], new Rectangle(anchoImagen*10/6 + fila * (datosGlobales.width-diametro), (anchoImagen * 10 / 6) + fila * ((datosGlobales.height - ALTO_CABECERA_PUBLI) - diametro), anchoImagen, anchoImagen));

                // Each score sits beside its card: marcador1 overlaps the lower edge of the
                // top-left circle, marcador2 the upper edge of the bottom-right one.
                AbsoluteLyoutTableroJuego.Children.Add(marcador1);
                AbsoluteLayout.SetLayoutBounds(marcador1,new Rectangle(0, ((diametro)-anchoImagen*3/4), anchoImagen, anchoImagen));
                AbsoluteLyoutTableroJuego.Children.Add(marcador2);
                AbsoluteLayout.SetLayoutBounds(marcador2, new Rectangle(datosGlobales.width-anchoImagen, datosGlobales.height - ALTO_CABECERA_PUBLI - (diametro) - anchoImagen*1/4, anchoImagen, anchoImagen));
                  for (int columna = 1; columna < 8; columna++)
				{

					AbsoluteLyoutTableroJuego.Children.Add(matBotones[fila,columna]);
					AbsoluteLayout.SetLayoutBounds(matBotones[fila,columna],new Rectangle(anchoImagen*10/6 + fila * (datosGlobales.width-diametro), (anchoImagen / 6) + fila * ((datosGlobales.height - ALTO_CABECERA_PUBLI) - diametro), anchoImagen, anchoImagen));
 					// Ring buttons start at the top of the circle (y = anchoImagen/6). AnchorY 2
 					// puts the rotation pivot two heights below their top edge, which is the
 					// circle's centre (0.5/13 + 6/13 = 6.5/13 of d). Rotation columna*360/7 uses
 					// integer division: 51, 102 and so on up to 360 degrees, so column 7 sits
 					// straight up.
 					matBotones[fila,columna].AnchorY=2;
 					matBotones[fila,columna].Rotation =  columna * 360 / 7;

				}
				
			}
            imgRejugar = new Image() { Source = "ya.png", IsVisible = false };
            AbsoluteLyoutTableroJuego.Children.Add(imgRejugar);
            // In esTipoJuegoDEBAJO modes the replay button moves right by anchoImagen to leave
            // room for the shuffle button at xE/2 - 5/3 anchoImagen, and the pair sits
            // symmetrically about the middle with a gap of 2/3 anchoImagen; otherwise it is
            // centred.
            AbsoluteLayout.SetLayoutBounds(imgRejugar, new Rectangle(xE/2+anchoImagen*1/3-(esTipoJuegoDEBAJO?0:anchoImagen), yE/2-anchoImagen*2/3, anchoImagen*4/3, anchoImagen*4/3));
            imgVideo = new Image() { Source = "video.png", IsVisible = false };
            AbsoluteLyoutTableroJuego.Children.Add(imgVideo);
            // Same centre as the replay button (xE/2 + anchoImagen, yE/2) at a smaller size, so
            // the video icon sits on top of it.
            AbsoluteLayout.SetLayoutBounds(imgVideo, new Rectangle(xE / 2 + anchoImagen * 1 / 2, yE / 2 - anchoImagen * 1 / 2, anchoImagen, anchoImagen));
            butRejugar = new Button() { BackgroundColor = Color.Transparent, BorderWidth = 0, IsVisible = false };
            // Replay, shuffle and the video icon start hidden; TiempoAcabado hands them to
            // DatosConfigEtc.PosponerBoton when the round ends.
            butRejugar.IsEnabled = false;
            butRejugar.Clicked += BotonRejugar_Clicked;
            AbsoluteLyoutTableroJuego.Children.Add(butRejugar);
            AbsoluteLayout.SetLayoutBounds(butRejugar, new Rectangle(xE / 2 + anchoImagen * 1 / 3 - (esTipoJuegoDEBAJO ?0:anchoImagen), yE / 2 - anchoImagen * 2 / 3, anchoImagen * 4 / 3, anchoImagen * 4 / 3));
            if (esTipoJuegoDEBAJO)
            {
                imgMezclar = new Image() { Source = "shuffle.png", IsVisible = false };
                AbsoluteLyoutTableroJuego.Children.Add(imgMezclar);
                AbsoluteLayout.SetLayoutBounds(imgMezclar, new Rectangle(xE / 2 - anchoImagen *5/3, yE / 2 - anchoImagen * 2 / 3, anchoImagen * 4 / 3, anchoImagen * 4 / 3));
            
                butMezclar = new Button() { BackgroundColor = Color.Transparent, BorderWidth = 0,IsVisible=false };
                butMezclar.IsEnabled = true;
                butMezclar.Clicked += BotonMezclar_Clicked;
                AbsoluteLyoutTableroJuego.Children.Add(butMezclar);
                AbsoluteLayout.SetLayoutBounds(butMezclar, new Rectangle(xE/2- anchoImagen*5/3, yE / 2 - anchoImagen * 2 / 3, anchoImagen *4/ 3, anchoImagen *4/ 3));
            }

            imgSalir = new Image() { Source = "atras.png", IsVisible = true};
            AbsoluteLyoutTableroJuego.Children.Add(imgSalir);
            AbsoluteLayout.SetLayoutBounds(imgSalir, new Rectangle(5, yE - 70, 50, 50));
            bSalir = new Button() { BackgroundColor = Color.Transparent, BorderWidth = 0, IsVisible = true };
            bSalir.IsEnabled = true;
            bSalir.Clicked += BotonSalir_Clicked;
            AbsoluteLyoutTableroJuego.Children.Add(bSalir);
            AbsoluteLayout.SetLayoutBounds(bSalir, new Rectangle(5, yE - 70, 50, 50));
            estado = 0;

            // estado is 0 only while the timer is created. Segundero receives TiempoAcabado, which
            // ends the round, plus MostrarAvisoTiempo, the bar, the configured TiempoReto and
            // board sizes; BotonRejugar_Clicked builds a new instance for each later round.
            devTimResolucion = new Segundero(TiempoAcabado,MostrarAvisoTiempo,null,barra,null,Utils.Configuracion.TiempoReto, yE-300,xE);
            estado = 1;
        }


        /// <summary>
        /// Ends a round: blocks taps with estado 2 and offers replay and shuffle. It compares punt2
        /// with the current mode's record, updates the day streak, coins and milestones, and pushes
        /// PopUpPageResultado with the score text, record text, streak and newly reached
        /// milestones.
        /// </summary>
        private void TiempoAcabado()
        {
       
        
            estado = 2;

        
            DatosConfigEtc.PosponerBoton(butRejugar, imgRejugar);
            if (esTipoJuegoDEBAJO)
            {
                // The video icon is passed along only when a replay would trigger a rewarded ad,
                // using the same condition as BotonRejugar_Clicked.
                if ((numPartidasRepitiendo >= Utils.Configuracion.NUM_PARTIDAS_VIDEO &&datosGlobales.config.JugadorActual.RetosJugados>50 )||numPartidasRepitiendo >= Utils.Configuracion.NUM_PARTIDAS_VIDEO_PRINCIPIO)
                {
                    DatosConfigEtc.PosponerBoton(butMezclar, imgMezclar,imgVideo);
                }
                else
                {
                    DatosConfigEtc.PosponerBoton(butMezclar, imgMezclar);
                }
            }            

            string res = punt2.ToString() + " " + Idiomas.Textos.Juego_Pts;
            string res2;

            // Each TipoJuego from 1 to 6 has its own record field; any other value leaves
            // recordAux at 0.
            int recordAux = 0;

            if (datosGlobales.config.TipoJuego == 1)
            {
                recordAux = datosGlobales.config.JugadorActual.RecordSurviveEncima;
            }
            else if (datosGlobales.config.TipoJuego == 2)
            {
                recordAux = datosGlobales.config.JugadorActual.RecordSurviveDebajo;
            }
            else if (datosGlobales.config.TipoJuego == 3)
            {
                recordAux = datosGlobales.config.JugadorActual.RecordSurviveTotal;
            }
            else if (datosGlobales.config.TipoJuego == 4)
            {
                recordAux = datosGlobales.config.JugadorActual.RecordSurviveDobleCarta;
            }
            else if (datosGlobales.config.TipoJuego == 6){
                recordAux = datosGlobales.config.JugadorActual.RecordSurviveIncrementoDebajo;
            }
            else if (datosGlobales.config.TipoJuego == 5)
            {
                recordAux = datosGlobales.config.JugadorActual.RecordSurviveIncrementoTotal;
            }
            // res2 is built before the record is overwritten, so the popup shows the previous
            // record even when this round beats it.
            res2 = Idiomas.Textos.Juego_Record + " " + recordAux.ToString() +" " +Idiomas.Textos.Juego_Pts;
            // Only a strictly higher score is stored; a tie keeps the old record and skips the
            // save and refresh calls.
            if(recordAux<punt2)
            {   recordAux = punt2;
                if (datosGlobales.config.TipoJuego == 1)
                {
                    datosGlobales.config.JugadorActual.RecordSurviveEncima = recordAux;
                 
                }
                else if (datosGlobales.config.TipoJuego == 2)
                {
                    datosGlobales.config.JugadorActual.RecordSurviveDebajo = recordAux;
                }
                else if (datosGlobales.config.TipoJuego == 3)
                {
                    datosGlobales.config.JugadorActual.RecordSurviveTotal = recordAux;
                }
                else if (datosGlobales.config.TipoJuego == 4)
                {
                    datosGlobales.config.JugadorActual.RecordSurviveDobleCarta = recordAux;
                }
                else if (datosGlobales.config.TipoJuego == 6)
                {
                    datosGlobales.config.JugadorActual.RecordSurviveIncrementoDebajo = recordAux;
                }
                else if (datosGlobales.config.TipoJuego == 5)
                {
                    datosGlobales.config.JugadorActual.RecordSurviveIncrementoTotal = recordAux;
                }

                datosGlobales.ActualizarRecords();
                datosGlobales.pageJugarLlamada.PonerRecords();
            }
#pragma warning disable CS4014 // Como esta llamada no se espera, la ejecución del método actual continuará antes de que se haya completado la llamada
            // Not awaited, so the rest of the method runs while SubirRecord is still pending.
            SubirRecordAuxAsync();
#pragma warning restore CS4014 // Como esta llamada no se espera, la ejecución del método actual continuará antes de que se haya completado la llamada

            
            
            //Trofeos
            int racha = 0;
         
            // Rounds scoring at or below MinimoPuntosActualizarRacha do not count as played and
            // leave the streak untouched, so racha stays 0 in the popup.
            if(punt2>Utils.Configuracion.MinimoPuntosActualizarRacha)//Para evitar resultados "típicos" en segundos flojos
            {
                datosGlobales.config.JugadorActual.RetosJugados++;
               
                // Days since the streak was last extended: 1 extends it, more than 1 restarts it,
                // and 0 (already played today) changes nothing. Example: FechaIniRacha three days
                // ago and FechaFinRacha yesterday give difDias 1 and racha 4, paying 4 ×
                // MonedasPorDiaConsecutivo coins.
                int difDias = (DateTime.Today - datosGlobales.config.JugadorActual.FechaFinRacha).Days;

                if (difDias == 1)//días seguidos
                {
                    racha = (DateTime.Today - datosGlobales.config.JugadorActual.FechaIniRacha).Days + 1;
                    datosGlobales.config.JugadorActual.Monedas = datosGlobales.config.JugadorActual.Monedas+ (racha) * Utils.Configuracion.MonedasPorDiaConsecutivo;
                    datosGlobales.config.JugadorActual.FechaFinRacha = DateTime.Today;
                    

                    if (racha > datosGlobales.config.JugadorActual.RecordRacha)
                    {
                        datosGlobales.config.JugadorActual.RecordRacha = racha;
                    }

                    datosGlobales.config.JugadorActual.DiasJugadaApp++;
                }
                else if (difDias > 1)
                {

                    // A gap of two or more days starts a new one-day streak from today, paying one
                    // day's coins.
                    datosGlobales.config.JugadorActual.FechaIniRacha = DateTime.Today;
                    datosGlobales.config.JugadorActual.FechaFinRacha = DateTime.Today;
                    datosGlobales.config.JugadorActual.Monedas = datosGlobales.config.JugadorActual.Monedas+ Utils.Configuracion.MonedasPorDiaConsecutivo;
                   
                    datosGlobales.config.JugadorActual.DiasJugadaApp++;
                    racha = 1;
                }

                datosGlobales.ActualizarRachas();
      
            }
         

            // Collects the milestones newly reached in this round for the popup. A milestone is
            // rewarded only if HitosConseguidos is null or holds no entry with its Id, so a
            // recorded milestone is not paid twice. The entry added is looked up by premio.IdHito
            // and is null if no milestone matches.
            List<Hito> lstHitosAux = new List<Hito>();
            foreach (Hito hito in datosGlobales.ListaHitos)
            {
                if (hito.Alcanzado(datosGlobales.config.JugadorActual))
                {
                    if(datosGlobales.config.JugadorActual.HitosConseguidos==null || (from x in datosGlobales.config.JugadorActual.HitosConseguidos where x.IdHito.Equals(hito.Id) select x).Count()==0){

                        PremioHito premio = hito.Premio();
						datosGlobales.config.JugadorActual.Premiar(premio);
						datosGlobales.config.JugadorActual.AsignarHito(hito.Id, datosGlobales.config.JugadorActual.Id);
						datosGlobales.ActualizarHitos();

						//El hito conseguido
						lstHitosAux.Add((from Hito h in datosGlobales.ListaHitos where h.Id.Equals(premio.IdHito) select h).FirstOrDefault());

                    }

                }
            }
            // Every finished round adds one coin, whatever the score.
            datosGlobales.config.JugadorActual.Monedas=datosGlobales.config.JugadorActual.Monedas+1;//Queda claro quien es el ganador ;-)
            datosGlobales.ActualizarTesoro();

           
            PopupNavigation.Instance.PushAsync(new PopUpPageResultado(res, res2, racha,lstHitosAux));
        }

        /// <summary>
        /// Wraps datosGlobales.SubirRecord in a task so TiempoAcabado can start it without waiting
        /// for it.
        /// </summary>
        public async Task SubirRecordAuxAsync()
        {
            await datosGlobales.SubirRecord();
        }


        private void MostrarAvisoTiempo(int t)
        {

        }



        /// <summary>
        /// Creates the sixteen images for ordenCarta1 (row 0) and ordenCarta2 (row 1) and stores
        /// them in matImagenes. It runs once from the constructor; later deals only change Source.
        /// Position, anchor and rotation match the buttons, so each image sits under its button.
        /// </summary>
        private void DibujarCartas()
        {
            int ordenCarta;
            for (int fila = 0; fila < 2; fila++)
            {

                if (fila == 0)
                {
                    ordenCarta = ordenCarta1;
                }
                else
                {
                    ordenCarta = ordenCarta2;
                }
                Image imgAux = datosGlobales.mazo.Cartas[ordenCarta].Imagen(0);


                AbsoluteLyoutTableroJuego.Children.Add(imgAux);
                AbsoluteLayout.SetLayoutBounds(imgAux, new Rectangle(anchoImagen*10/6 + fila * (datosGlobales.width-diametro), (anchoImagen * 10 / 6) + fila * ((datosGlobales.height - ALTO_CABECERA_PUBLI) - diametro), anchoImagen, anchoImagen));
                matImagenes[fila, 0] = imgAux;
                for (int columna = 1; columna < 8; columna++)
                {
                    Image imgAux2 = datosGlobales.mazo.Cartas[ordenCarta].Imagen(columna);


                    AbsoluteLyoutTableroJuego.Children.Add(imgAux2);
			        AbsoluteLayout.SetLayoutBounds(imgAux2,new Rectangle(anchoImagen*10/6 + fila * (datosGlobales.width-diametro), (anchoImagen / 6) + fila * ((datosGlobales.height - ALTO_CABECERA_PUBLI) - diametro), anchoImagen, anchoImagen));
 					imgAux2.AnchorY=2;
 					imgAux2.Rotation =  columna * 360 / 7;
                    matImagenes[fila, columna] = imgAux2;

                }
            }
        }

        /// <summary>
        /// Swaps which card is shown in row 0 and which in row 1.
        /// </summary>
        void IntercambiarOrdenCartas()
        {
            //Para invertir el sentido de la lectura cuando el jugador es el que está arriba y debe de girar el móvil para ponerlo de pie orientándolo hacia él
            int aux = ordenCarta1;
            ordenCarta1 = ordenCarta2;
            ordenCarta2 = aux;
        }
        /// <summary>
        /// Used only when TipoJuego is 4: the parked card moves into row 1 and the player's current
        /// card is parked in ordenCarta0, so row 1 alternates between these two cards.
        /// </summary>
        void IntercambiarDobleCarta()
        {
            int aux = ordenCarta0;
            ordenCarta0 = ordenCarta2;
            ordenCarta2 = aux;
        }
        /// <summary>
        /// Deals new cards for both rows, each different from the other and from the cards shown
        /// before. When TipoJuego is 4, the parked card ordenCarta0 is also replaced by one
        /// distinct from the three old cards and the two new ones.
        /// </summary>
        void MezclarTotal()
        {
            Random rnd = new Random();
            int antiguaCartaCentro = ordenCarta1;
            int antiguaCartaJugador = ordenCarta2;
            int antiguaCartaDEBAJO = ordenCarta0;

            do
            {
                ordenCarta1 = rnd.Next(0, 57);
            }
            while (ordenCarta1 == ordenCarta2 || antiguaCartaCentro == ordenCarta1); //Mientras se diferentes, las elijo hasta que se dé

            do
            {
                ordenCarta2 = rnd.Next(0, 57);
            }
            while (ordenCarta1 == ordenCarta2 || antiguaCartaJugador == ordenCarta2 || antiguaCartaCentro == ordenCarta2); //Mientras se diferentes, las elijo hasta que se dé
            if(datosGlobales.config.TipoJuego== 4)
            {
          
                do
                {
                    ordenCarta0 = rnd.Next(0, 57);
                }
                while (antiguaCartaCentro == ordenCarta0||antiguaCartaDEBAJO == ordenCarta0 || antiguaCartaJugador == ordenCarta0 || ordenCarta0 == ordenCarta1 || ordenCarta0 == ordenCarta2); //Mientras se diferentes, las elijo hasta que se dé
            }
        }

        /// <summary>
        /// Deals the next cards by TipoJuego. Mode 1 moves the row 0 card into row 1 and puts a
        /// fresh card in row 0. Modes 2, 4 and 6 keep the row 1 card (4 first swaps it with
        /// ordenCarta0) and replace row 0. Any other mode replaces both. New indices differ from
        /// the other row and from the card replaced. With posicion 0 the rows are swapped before
        /// and after, reversing the roles. It then reloads image sources and both scores.
        /// </summary>
        void RedibujarCartas(int posicion=-1)
        {
            Random rnd = new Random();
            if (posicion == 0)
            {
                this.IntercambiarOrdenCartas();
            }
            if (datosGlobales.config.TipoJuego == 1)
            {
                this.IntercambiarOrdenCartas();
                int aux = ordenCarta1;
                do
                {
                    ordenCarta1 = rnd.Next(0, 57);
                }
                while (ordenCarta1 == ordenCarta2 || aux == ordenCarta1); //Mientras se diferentes, las elijo hasta que se dé
              
            }
            else if (datosGlobales.config.TipoJuego == 2||datosGlobales.config.TipoJuego == 6||datosGlobales.config.TipoJuego == 4)
            {
                int aux = ordenCarta1;
                if(datosGlobales.config.TipoJuego == 4)
                IntercambiarDobleCarta();
                do
                {
                    ordenCarta1 = rnd.Next(0, 57);
                }
                while (ordenCarta1 == ordenCarta2 || aux == ordenCarta1);//Mientras se diferentes, las elijo hasta que se dé
            }
            else
            {
                int aux1 = ordenCarta1;
                int aux2 = ordenCarta2;
                do
                {
                    ordenCarta1 = rnd.Next(0, 57);
                }
                while (ordenCarta1 == ordenCarta2 || aux1 == ordenCarta1); //Mientras se diferentes, las elijo hasta que se dé
                do
                {
                    ordenCarta2 = rnd.Next(0, 57);
                }
                while (ordenCarta1 == ordenCarta2 || aux2 == ordenCarta2 || aux1 == ordenCarta2); //Mientras se diferentes, las elijo hasta que se dé   
            }

            if (posicion == 0)
            {
                this.IntercambiarOrdenCartas();
            }
            int ordenCarta;
            for(int fila=0;fila<2;fila++)
            {
                if (fila == 0)
                {
                    ordenCarta = ordenCarta1;
                }
                else
                {
                    ordenCarta = ordenCarta2;
                }

                // Reuses the existing Image objects and only changes their Source, so the
                // positions and rotations set in DibujarCartas stay valid.
                matImagenes[fila,0].Source = datosGlobales.mazo.Cartas[ordenCarta].Fuente(0);
                for (int columna = 1; columna < 8; columna++)
                {
                    matImagenes[fila, columna].Source = datosGlobales.mazo.Cartas[ordenCarta].Fuente(columna);

                }
            }
            marcador1.Text = punt1.ToString();
            marcador2.Text = punt2.ToString();
        }

        /// <summary>
        /// Handles a tap on a symbol button. Only row 1 scores: the tapped slot's symbol id from
        /// Cartas[ordenCarta2].Simbolos is checked with Contiene against the row 0 card. A match
        /// adds to punt2, runs the time-bonus check in TipoJuego 5 and 6 (otherwise
        /// playerResuelto2a_Play), pulses the image and deals new cards; a penalised miss moves
        /// points away from the player.
        /// </summary>
        private async void Boton_Clicked(object sender, EventArgs e)
        {
            if (pulsando)
            {
                return;
            }
            if (estado >= 2)
            {
                return;
            }
            pulsando = true;
            int id = int.Parse(((Button)sender).ClassId); //El número en la matriz de botones
            int fila = id / 8;
            int columna = id % (8);
            // Row 0 taps are ignored; pulsando must be cleared before leaving, or every later tap
            // would be dropped.
            if (fila == 0)
            {
                pulsando = false;
                return;
            }

            int ordenSimbolo = this.datosGlobales.mazo.Cartas[fila == 0 ? ordenCarta1 : ordenCarta2].Simbolos[columna]; //El símbolo pulsado de la carta del jugador a cuyo botón le ha llegado la llamada (o de la compleentaria si es modo cobertura)

            //Si lo contiene la carta del centro es como que se ha pulsado, suma y redibuja las cartas
            if (this.datosGlobales.mazo.Cartas[fila == 0 ? ordenCarta2 : ordenCarta1].Contiene(ordenSimbolo)) //Como el botón pulsado es el simétrico comprobamos si contiene el de la otra carta. Si contiene el de la otra es como si contuviera el de esta
            {
                if (fila == 0)
                {
                    punt1++;
                }
                else
                {
                    punt2++;
                }
                // Starts the 500 ms grace period for wrong taps that follows a hit.
                MomentoAcertado = DateTime.Now;

                        if (datosGlobales.config.TipoJuego == 6||datosGlobales.config.TipoJuego == 5){
                    // id % 8 is the tapped column, used to place the bonus icon over that symbol.
                    ControlarCombosTrasAcierto(id % 8);
                        }else{
                            this.datosGlobales.playerResuelto2a_Play();
                        }


                // Awaiting both halves of the pulse keeps pulsando set for about 300 ms, so the
                // old card cannot be scored again before it is replaced.
                await matImagenes[fila, columna].ScaleTo(1.6, 150);//Acierta
                await matImagenes[fila, columna].ScaleTo(1, 150);//Acierta



                // fila is 1 here, so RedibujarCartas does no row swap.
                RedibujarCartas(fila);
            }
            else if (DateTime.Now - MomentoAcertado > new TimeSpan(0, 0, 0, 0, 500))
            {       
                // Reached only when more than 500 ms have passed since the last hit. For a row 1
                // miss the other side gains a point and, once punt1 is above 2, the player loses
                // one: from punt1 2 and punt2 5, a miss gives 3 and 4.
                datosGlobales.playerTirarPiedras_Play();
                if (fila == 0)
                {
                    punt2++;
                    if (punt2 > 2)
                    {
                        punt1--;
                    }
                }
                else
                {
                    punt1++;
                    if (punt1 > 2)
                    {
                        punt2--;
                    }
                }
            }



            marcador1.Text = punt1.ToString();
            marcador2.Text = punt2.ToString();
            // Three-digit scores get a smaller font on screens under 750 high;
            // BotonRejugar_Clicked restores size 32.
            if(punt2>99 && datosGlobales.height<750)
            {
                    marcador2.FontSize=21;
            }
            pulsando = false;
        }


        /// <summary>
        /// Restarts the round, unless the repeat count has reached the ad threshold. Then it shows
        /// the rewarded ad and preloads the next one without restarting, and the reward callback
        /// clears the count so the next tap restarts. Only esTipoJuegoDEBAJO modes increase the
        /// count here.
        /// </summary>
        private void BotonRejugar_Clicked(object sender, EventArgs e)
        {
            if ((numPartidasRepitiendo >= Utils.Configuracion.NUM_PARTIDAS_VIDEO &&datosGlobales.config.JugadorActual.RetosJugados>50 )||numPartidasRepitiendo >= Utils.Configuracion.NUM_PARTIDAS_VIDEO_PRINCIPIO)
            {
                MarcTron.Plugin.CrossMTAdmob.Current.ShowRewarded();
                MarcTron.Plugin.CrossMTAdmob.Current.LoadRewarded("YOUR_ADMOB_REWARDED_AD_UNIT_ID");
          
            }
            else
            {
                imgRejugar.IsVisible = false;
                butRejugar.IsVisible = false;
                this.butRejugar.IsEnabled = false;
                if (esTipoJuegoDEBAJO)
                {
                    imgVideo.IsVisible = false;
                    imgMezclar.IsVisible = false;
                    butMezclar.IsVisible = false;
                    this.butMezclar.IsEnabled = false;
                    numPartidasRepitiendo++;
                }

                // The banner is replaced by a new MTAdView only if more than
                // MinSegundosCambiarAnuncios seconds have passed since the last replacement.
                if (DateTime.Now - dtUltimaVis > new System.TimeSpan(0, 0, 0, Utils.Configuracion.MinSegundosCambiarAnuncios))
                {
                    dtUltimaVis = DateTime.Now;

                    GridMarcoPrincipal.Children.Remove(anuncio);
                    anuncio = new MTAdView();
                    anuncio.AdsId =
                    "YOUR_ADMOB_BANNER_AD_UNIT_ID";
                    anuncio.AdSize=MarcTron.Plugin.Extra.BannerSize.FullBanner;
                    anuncio.BackgroundColor = Color.Yellow;
                    GridMarcoPrincipal.Children.Add(anuncio, 0, 2);

                }

                double xE = datosGlobales.width;
                double yE = datosGlobales.height - ALTO_CABECERA_PUBLI;
                // Scores are cleared before RedibujarCartas so the markers it writes show 0.
                estado = 0;
                punt1 = 0;
                punt2 = 0;

                 if(datosGlobales.height<750)
                {
                    marcador2.FontSize=32;
                }
                // Called without posicion (default -1), so cards are dealt by TipoJuego with no
                // row swap.
                RedibujarCartas();

                // A new Segundero replaces the previous one in devTimResolucion for this round.
                devTimResolucion = new Segundero(TiempoAcabado, MostrarAvisoTiempo, null,barra, null, Utils.Configuracion.TiempoReto,yE-300, xE);
                estado = 1;
            }
        }
       
        private void BotonMezclar_Clicked(object sender, EventArgs e)
        {
            numPartidasRepitiendo=0;
            // Clearing the count resets the ad gate before the replay path runs. MezclarTotal
            // deals first, then the replay path deals again through RedibujarCartas; in TipoJuego
            // 2, 4 and 6 this is the only way a new card reaches row 1.
            this.MezclarTotal();
            BotonRejugar_Clicked(null,null);
        }

        /// <summary>
        /// Leaves only when devTimResolucion.terminar() returns false; the calling page refreshes
        /// its records first so it shows any new one.
        /// </summary>
        private void BotonSalir_Clicked(object sender, EventArgs e)
        {
            
            
            if (!this.devTimResolucion.terminar())  
            {
                DatosConfigEtc.EvitarDobleClick(sender);
                datosGlobales.pageJugarLlamada.PonerRecords();
                Navigation.PopModalAsync();
            }

        }

        /// <summary>
        /// Same test as the exit button; when terminar() returns true, returning true consumes the
        /// back press and the page stays.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (!this.devTimResolucion.terminar())
            {
                datosGlobales.pageJugarLlamada.PonerRecords();
                return base.OnBackButtonPressed();
            }
            else
            {
                return true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The page is closed: the shared ad service no longer keeps it through its handler.
            CrossMTAdmob.Current.OnUserEarnedReward -= Current_OnRewarded;
        }

        private void Current_OnRewarded(object sender, MarcTron.Plugin.Extra.MTEventArgs e)
        {
            // With the count at 0 the next replay tap restarts instead of showing another ad, so
            // the video icon is hidden.
            numPartidasRepitiendo = 0;
            imgVideo.IsVisible = false;
            //Estado=seguridad, ponemos contador al 0 para que siempre aparezca el botón continuar
        }


        /// <summary>
        /// Gives a time bonus for quick hits in TipoJuego 5 and 6. Bonus seconds and allowed tenths
        /// each drop by 1 per 30 points of punt1 + punt2, down to set minimums; mode 5 replaces the
        /// Debajo values with the Total ones. Example: with 65 points both start values drop by 2.
        /// If the tenths since the last reset are within the limit, Segundero gets the bonus and
        /// the icon animates over the tapped symbol; the counter is reset either way.
        /// </summary>
        void ControlarCombosTrasAcierto(int pulsado)
        {
            int incremento = Utils.Configuracion.SegsIncrementoDebajo;
            int decimasParaIncremento = Utils.Configuracion.DecimasIncrementoDebajo;
            incremento = incremento - (punt1 + punt2) / 30;
            decimasParaIncremento = decimasParaIncremento - (punt1 + punt2) / 30;
            if (incremento < Utils.Configuracion.SegsIncrementoDebajo_min)
            {
                incremento = Utils.Configuracion.SegsIncrementoDebajo_min;
            }
            if (decimasParaIncremento < Utils.Configuracion.DecimasIncrementoDebajo_min)
            {
                decimasParaIncremento = Utils.Configuracion.DecimasIncrementoDebajo_min;
            }


            if(datosGlobales.config.TipoJuego==5){
                incremento = Utils.Configuracion.SegsIncrementoTotal;
                decimasParaIncremento = Utils.Configuracion.DecimasIncrementoTotal;
                incremento = incremento - (punt1 + punt2) / 30;
                decimasParaIncremento = decimasParaIncremento - (punt1 + punt2) / 30;
                if (incremento < Utils.Configuracion.SegsIncrementoTotal_min)
                {
                    incremento = Utils.Configuracion.SegsIncrementoTotal_min;
                }
                if (decimasParaIncremento < Utils.Configuracion.DecimasIncrementoTotal_min)
                {
                    decimasParaIncremento = Utils.Configuracion.DecimasIncrementoTotal_min;
                }
            }
            System.Console.WriteLine("incremnto: "+incremento.ToString());
                System.Console.WriteLine("decimasParaIncremento: "+decimasParaIncremento.ToString());

            int decsPasadas = devTimResolucion.getDecsTranscurridas();
            if (decsPasadas <= decimasParaIncremento){
                devTimResolucion.IncrementarSegundos(incremento); //Supongamos que se incrementarian 4 segunads por ejemplo
                // The icon takes the tapped image's position, and below its anchor and rotation,
                // so it lands on that symbol; slot 0 uses anchor 0 and its rotation is 0 anyway.
                AbsoluteLayout.SetLayoutBounds(imgIncremento, new Rectangle(matImagenes[1, pulsado].X, matImagenes[1, pulsado].Y, anchoImagen, anchoImagen));

                if (pulsado != 0)
                {
                    imgIncremento.AnchorY = 2;
                }
                else
                {
                    imgIncremento.AnchorY = 0;
                }
                imgIncremento.Rotation = pulsado * 360 / 7;
            	// Scale and opacity are reset first so the grow-and-fade restarts from full size
            	// on each bonus; the two animations are not awaited and run together.
            	imgIncremento.Scale=1;
                imgIncremento.Opacity = 1;
                imgIncremento.ScaleTo(1.8,300, null);//Ojo que pone el valor absoluto, se quiere ver como un pqueñp incremento
                imgIncremento.FadeTo(0, 350, null);
            	
                datosGlobales.playerResuelto1a_Play();
            
            }
            else
            {
                datosGlobales.playerResuelto2a_Play();
            }

            if (datosGlobales.ModoDebug)
            {
                lblLog.Text = decsPasadas.ToString() + "," + decimasParaIncremento.ToString() + "," + incremento;
            }


            // Every hit in these modes appends elapsed tenths, threshold and bonus to
            // datosGlobales.Log, whether or not debug mode is on.
            datosGlobales.Log += decsPasadas.ToString() + "," + decimasParaIncremento.ToString() + "," + incremento+"\n";
            System.Console.WriteLine("Decimas: " + decsPasadas.ToString());
            // Resetting here makes the next hit's elapsed tenths count from this hit.
            devTimResolucion.ReiniciarDecimas();
        }

    }
}
