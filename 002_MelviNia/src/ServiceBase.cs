using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Base class for services
/// </summary>
public abstract class ServiceBase {
	
    private const string SERVICE_ERROR_LABEL_KEY = "POP_UP_SERVICE_ERROR";
	
    /// <summary>
    /// Even fired when the service ends successfully
    /// </summary>
    public System.Action SucceededEvent;
	
    /// <summary>
    /// Event to be fired when the service fails.
    /// Use the parameter to check what was the error code.
    /// </summary>
    public System.Action<WebServiceErrorCodes, string> FailedEvent;
	
    /// <summary>
    /// Debug configuration to run service without show any loading wheel
    /// </summary>
    public bool debugMode;
	
	/// <summary>
	/// Set this variable to true to use the service path instead of domain
	/// </summary>
	public bool useServicePath;
    /// <summary>
    /// Set this variable to true to ignore the version control
    /// </summary>
    public bool isVersionIgnored;

    /// <summary>
    /// Sera actualizado cuando la response ya sea regresada
    /// </summary>
    public bool isLoadingService;

    /// <summary>
    /// Response Info Container
    /// </summary>
    protected BaseContainer info;

    /// <summary>
    /// Contador de Timeouts
    /// Sirve para que solo 1 timeout pueda ser ejecutado
    /// </summary>
    private int timeoutCounter;
	
    /// <summary>
    /// Pide al servicio de errores que maneje el error de Servicio de manera automatica,
    /// por default es verdadero. 
    /// </summary>
    public bool internalErrorHandling = true;
    /// <summary>
    /// Show Loading Layer
    /// </summary>
    public bool showLoadingScreen = true;
	/// <summary>
	/// Defines the service base url if it's needed to change this url for all the service calls with the defined parameters
	/// </summary>
	protected string servicePredefinedBaseURL = string.Empty;
	
	/// <summary>
	/// Filled in field by field with no construction, and kept after the call so RetryService can
	/// replay the same url, form and caller.
	/// </summary>
	private OnlineServiceCallData lastCallData;

    protected ServiceBase() {
    }

    public virtual BaseContainer Info {
        get {
            return info;
        }
        set {
            info = value;
        }
    }

    /// <summary>
    /// Process the results returned via web service
    /// </summary>
    /// <param name="decodedJson">Decoded JSON</param>
	/// <param name="url">The web service URL</param>
    protected virtual void ProcessWebServiceResults(object decodedJson, string url) {
    }

    /// <summary>
    /// Sync the local data with the data obtained via web service
    /// </summary>
    protected virtual void SyncLocalDataWithWebServiceResults() {
    }

    protected void RequestOnlineService(MonoBehaviour _caller, string serviceCallString) {
        RequestOnlineService(_caller, serviceCallString, null, null);
    }

    protected void RequestOnlineService(MonoBehaviour _caller, string serviceCallString, Hashtable paramsTable) {
        RequestOnlineService(_caller, serviceCallString, paramsTable, null);
    }

    protected void RequestOnlineService(MonoBehaviour _caller, string serviceCallString, Hashtable paramsTable, WWWForm form) {
        // The URL is fixed at request time. A retry reuses it, including the token and parameters
        // captured then.
        lastCallData.url = this.CreateServiceURL(serviceCallString, paramsTable);
        lastCallData.form = form;
        lastCallData.caller = _caller;
		
		StartServiceCoroutines();
    }
	
	protected void RequestOnlineServiceByFullURL(MonoBehaviour _caller, string url, Hashtable paramsTable, WWWForm form){
		lastCallData.url = url;
        lastCallData.form = form;
        lastCallData.caller = _caller;
		
		StartServiceCoroutines();
	}
	
	/// <summary>
	/// Builds domain + base path + call string + escaped JSON + "&amp;v=" + "&amp;t=" + "&amp;u=".
	/// For example, "…backend/services/client.php?c=User&amp;f=getSyncData&amp;p=%7B…%7D&amp;t=…".
	/// An active precinct URL replaces both the domain and the base path.
	/// </summary>
	private string CreateServiceURL( string serviceCallString, Hashtable paramsTable){
	    string serviceBaseURL = this.GetBaseURL();
		string serviceDomain  = this.GetServiceDomain();
		string stringParams   = this.GetParametersFromHashTable(paramsTable);
		
		string tmpVersion    = this.isVersionIgnored ? string.Empty : "&v=" + Helpers.GetBundleVersion();
		// A stored token of "-1" means none, so "&t=" is left out.
		string token         = this.HasServerToken   ? "&t=" + LocalStorage.ServerToken  : string.Empty;
		             																				             
		string last_user_id  =  Helpers.IsValidId(LocalStorage.LastUsedUserId) ? "&u=" + LocalStorage.LastUsedUserId : string.Empty;

		if (SelectServerPrecinct.isGetDomainByServer && !string.IsNullOrEmpty(SelectServerPrecinct.currentServerURL))
		{
			return SelectServerPrecinct.currentServerURL + serviceCallString + stringParams + tmpVersion + token + last_user_id;
		}
		else
		{
			return serviceDomain + serviceBaseURL + serviceCallString + stringParams + tmpVersion + token + last_user_id;
		}

	}
	
	private bool HasServerToken{
		get{
			// "-1" is the no-token sentinel that DeleteLocalServerToken writes.
			return LocalStorage.ServerToken != "-1";
		}
	}
	
	/// <summary>
	/// Replaces the token in URLs before they are logged, so logs show "&amp;t=***".
	/// </summary>
	private string MaskToken(string url){
		if (string.IsNullOrEmpty(url) || !this.HasServerToken || string.IsNullOrEmpty(LocalStorage.ServerToken)) {
			return url;
		}
		return url.Replace("&t=" + LocalStorage.ServerToken, "&t=***");
	}
	
	private string GetBaseURL(){
		string serviceBaseURL;
		
		// A predefined base such as "user/purchase" skips the test, live and iOS choice entirely.
		if(this.servicePredefinedBaseURL.Length > 0){
			serviceBaseURL = this.servicePredefinedBaseURL;
		}
		else{
		    serviceBaseURL = ConfigBaseURL();
		}
		
		return serviceBaseURL;
	}
	
	//If the server is a test server or not
	private string ConfigBaseURL(){
		string url;
		
		if( this.IsServerTest()){
			url = "backendtest/services/client.php?";
		}
		else{
			url = "backend/services/client.php?";
		}
		
		// Checked last, so StoreKit builds use the iOS path even when the test server is selected.
		if( IAPManager.Instance != null && IAPManager.Instance.AndroidMarket == IAPPlatformID.StoreKit ){
			url = "backendios/services/client.php?";
		}
		
		return url;
	}
	
	private bool IsServerTest(){
		// The editor reads the server from debug parameters; device builds use the server they
		// were built with.
		if( Application.isEditor ){
		    return EditorDebugParameters.Instance.ConnectionParameters.Domain == ServerType.ChinaTest;
		}
		else{
		    return GlobalParams.Instance.MobileBuiltServer == ServerType.ChinaTest;
		}
	}
	
	private string GetServiceDomain(){
		string serviceDomain;
		
		if( this.useServicePath ){
			serviceDomain = GlobalParams.Instance.ServiceDomain;
		}
		else{
		    serviceDomain = GlobalParams.Instance.DomainPath;
		}
		
		return serviceDomain;
	}
	
	private string GetParametersFromHashTable(Hashtable paramsTable){
		string jsonParams = string.Empty;
		
		// A null or empty table yields "", so the URL ends with a bare "p=".
		if(paramsTable != null && paramsTable.Keys.Count > 0){
			jsonParams = WWW.EscapeURL(MiniJSON.jsonEncode(paramsTable));
		}
		
		return jsonParams;
	}

    /// <summary>
    /// Timeout is only armed when serviceTimeoutSeconds &gt; 0. Both coroutines run on the caller
    /// and stop if Unity stops the caller's coroutines.
    /// </summary>
    private void StartServiceCoroutines() {
        lastCallData.caller.StartCoroutine(RequestOnlineServiceInternal(lastCallData.url, lastCallData.form));
        if (MainConfig.Instance.serviceTimeoutSeconds > 0) {
            lastCallData.caller.StartCoroutine(StartServiceTimeOut(lastCallData.url));
        }
    }


    /// <summary>
    /// Show loading dialog, override for future use!!!
    /// </summary>
    protected virtual void ShowLoadingService() {
        if (showLoadingScreen && !debugMode)
            LoadingMessage.Instance.ShowMessage();
    }
    /// <summary>
    /// Llamada al Servicio
    /// </summary>
    /// <param name="url">URL del servicio</param>
    /// <returns>Corutina</returns>
    private IEnumerator RequestOnlineServiceInternal(string url, WWWForm form) {
        float startTime = Time.time;
        // Shared with the timeout coroutine. Whichever of the response and the timeout clears it
        // first wins, and the other does nothing.
        isLoadingService = true;

        UnityLogger.LogS("Requesting " + this + " with url " + MaskToken(url), MelviNia.Config.SupressedLogConfigKey.Services);
		
		// Only a warning. With internal handling on, failures show popups and FailedEvent is never
		// raised.
		if (internalErrorHandling && FailedEvent != null) {
            Debug.LogWarning("FailedEvent doesn't get rised when internalErrorHandling is true (" + this + ")");
        }
        ShowLoadingService();

        // Editor-only delay applied before the request is created, to simulate a slow network.
        if (Application.isEditor && EditorDebugParameters.Instance.ConnectionParameters.webServiceResponseDelay > 0.0f) {
            yield return new WaitForSeconds( EditorDebugParameters.Instance.ConnectionParameters.webServiceResponseDelay );
        }

        // El servicio que regresa la respuesta
        WWW service;

        if (form == null) {
            service = new WWW(url);
        } else {
            service = new WWW(url, form);
        }
        yield return service;


        // False here means the timeout already fired and reported, so a late response is dropped
        // without processing.
        if (isLoadingService) { 
			isLoadingService = false;
			
            if (showLoadingScreen && !debugMode)
                LoadingMessage.Instance.HideMessage();

            if (string.IsNullOrEmpty(service.error)) {
                // Variables para Mostrar los datos de error en caso de servicio incorrecto
                object results = null;

                bool succeeded = false;
                // Parse errors and exceptions thrown by ProcessWebServiceResults, including bad
                // casts in subclasses, all become LocalerrorInvalidResults.
                try {
                    // Objeto decodificado que se pasa a la sub clase que recibe la respuesta
                    results = MelviNia.Utils.JSON.JsonDecode(service.text);

                    if (results == null) {
						string error = "Result is null. Text=" + service.text;
						
                        HandleWebServiceError(WebServiceErrorCodes.LocalerrorInvalidResults, error, null, url);
                    } else if (results is Hashtable  &&  ((Hashtable)results).ContainsKey ("error")) {
						HandleWebServiceError((Hashtable)results, url);
                    } else {
                        ProcessWebServiceResults(results, url);
                        succeeded = true;
                    }
                } catch (System.Exception e) {
					if(results != null){
						ResultLogger.logObject(results);
					}
					else{
						Debug.Log("results=null");
					}

					string error = e.Message + " " + e.StackTrace;
                    HandleWebServiceError(WebServiceErrorCodes.LocalerrorInvalidResults, error, null, url);
                }
				
				// Sync runs outside the try, so exceptions thrown while syncing are not turned
				// into a service error.
				if( succeeded ){
                    // Trata de escribir los datos obtenidos del query
				    SyncLocalDataWithWebServiceResults();
				
                    float totalTime = Time.time - startTime;
                    OnServiceSucceeded("Time to load service: " + totalTime);
				}
            } else {
                // en caso de existir un problema cargando el servicio
                HandleWebServiceError(WebServiceErrorCodes.LocalerrorServiceUnavailable, service.error, null, url);
            }
        }
    }
    /// <summary>
    /// Starts the The Service Timeout
    /// </summary>
    /// <returns>The The Service Timeout..</returns>
    private IEnumerator StartServiceTimeOut(string url) {
        // Each request bumps the counter. Only the newest timeout can fire, so a retry is not cut
        // short by an older timer.
        timeoutCounter++;
        int myTimeoutCounter = timeoutCounter;
        yield return new WaitForSeconds(MainConfig.Instance.serviceTimeoutSeconds);

        if (isLoadingService && myTimeoutCounter == timeoutCounter) {
            ThrowErrorServiceTimeout(url);
        }
    }

    /// <summary>
    /// Throw an Internal error ... Timeout
    /// </summary>
    private void ThrowErrorServiceTimeout(string url) {
        isLoadingService = false;

        if (showLoadingScreen && !debugMode)
            LoadingMessage.Instance.HideMessage();
        // A timeout reports LocalerrorInvalidResults, which shows the connection popup with retry.
        HandleWebServiceError(WebServiceErrorCodes.LocalerrorInvalidResults, "Service Timeout", null, url);
    }

    /// <summary>
    /// Pops up an message, notifying connection error.
    /// </summary>
    public void ShowInternetErrorPopoup() {
        if (debugMode) {
            return;
        }
		
		AlertMessage.Instance.Show( AlertMessage.Instance.connectionError );
        // Accept replays the last request with the same url, form and caller.
        AlertMessage.Instance.connectionError.buttonAccept.TempPressDelegate = delegate {
            RetryService();
        };

    }

    /// <summary>
    /// Pop up an message telling limit time error
    /// </summary>
    public void ShowlimitTimeErrorPopoup() {
        if (debugMode) {
            return;
        }
		
		AlertMessage.Instance.Show( AlertMessage.Instance.limitTimeError );
        AlertMessage.Instance.limitTimeError.buttonAccept.TempPressDelegate = delegate {
            RetryService();
        };

    }
    /// <summary>
    /// Retry the last service called, uses the same parameters as the last called
    /// </summary>
    public void RetryService() {
        StartServiceCoroutines();
    }

    /// <summary>
    /// Manejador de Errores en el query por imposibilidad
    /// de completar la accion o timeout del servicio de errores
    /// </summary>
    private void HandleWebServiceError(Hashtable errorTable, string url) {
        // Runs inside the response try block. A malformed "error" table or a non-numeric code
        // throws and is reported as invalid results instead.
        Hashtable error = (Hashtable)errorTable["error"];

        // The code is unboxed as double, then converted to the enum's int value. For example, 3.0
        // becomes code 3.
        WebServiceErrorCodes code = (WebServiceErrorCodes)(int)(double)error["code"];
        string message = (string)error["message"];
        Hashtable rollBackData;
        // Add Rollback if exists
        if (error["rollbackdata"] != null) {
            rollBackData = (Hashtable)error["rollbackdata"];
        } else {
            rollBackData = null;
        }
        HandleWebServiceError(code, message, rollBackData, url);
    }

    /// <summary>
    /// Manejador de Errores en el query por imposibilidad
    /// de completar la accion o timeout del servicio de errores
    /// </summary>
    private void HandleWebServiceError(WebServiceErrorCodes code, string message, Hashtable rollbackData, string url) {
        string error = "Error in " + this + " web service (" + code + "): " + message;

        Debug.LogError(error + " - " + MaskToken(url));

        // Rollback runs before any popup or FailedEvent, so local state is restored first. It
        // receives null when the server sent no rollback data.
        ProcessWebServiceRollbackData(rollbackData);
        // Must run before ParseError. An expired token forces the popup path even if the caller
        // turned internal handling off.
        SetInternalErrorHandling(code);
        ParseError(code, error);
    }
    /// <summary>
    /// Sets the internal error handling.
    /// Esto es necesario para que el servicio de tiempo de servidor el cual es complicado de obtener ( doble error )
    /// </summary>
    /// <param name="code">Code.</param>
    private void SetInternalErrorHandling(WebServiceErrorCodes code) {
        // The flag is only ever set to true here and stays on for later calls on this instance.
        if (code == WebServiceErrorCodes.ServertokenHasExceededTimeout) {
            // Timeo el token o esta no seteado
            internalErrorHandling = true;
        }
    }
    /// <summary>
    /// Parsea el error de el servicio de errores
    /// </summary>
    /// <param name="code">Codigo de error</param>
    /// <param name="error">la description del error</param>
    private void ParseError(WebServiceErrorCodes code, string error) {
        // Exactly one of popup or FailedEvent. With handling off and no subscriber, the failure is
        // only logged.
        if (internalErrorHandling) {
            ShowServiceErrorMessage(code, error);
        } else if (FailedEvent != null) {
            FailedEvent(code, error);
        }
    }

    /// <summary>
    /// Process the results of the web service within the results hashtable
    /// </summary>
    /// <param name="rollbackData">RollBack Data</param>
    protected virtual void ProcessWebServiceRollbackData(Hashtable rollbackData) {
    }

    /// <summary>
    /// Muestra un mensaje de error para el servicio en el popup de error
    /// </summary>
    /// <param name="code">Codigo de error</param>
    /// <param name="error">Mensaje de error</param>
    protected virtual void ShowServiceErrorMessage(WebServiceErrorCodes code, string error) {
        switch (code) {
            case WebServiceErrorCodes.LocalerrorServiceUnavailable:
            case WebServiceErrorCodes.LocalerrorInvalidResults:
                ShowInternetErrorPopoup();
                break;
            case WebServiceErrorCodes.LimitTimeError:
                ShowlimitTimeErrorPopoup();
                break;
            // Closing this popup clears the stored token and restarts in the main menu, so the
            // next requests send no "&t=".
            case WebServiceErrorCodes.ServertokenHasExceededTimeout:
                ShowDefaultErrorPopup(code, SERVICE_ERROR_LABEL_KEY, DeleteLocalServerToken);
                break;

            // Any other code restarts the game in the main menu when the popup closes.
            default:
                ShowDefaultErrorPopup(code, SERVICE_ERROR_LABEL_KEY, ReloadSceneOnServiceFailed);
                break;
        }
    }

    private void DeleteLocalServerToken() {
        LocalStorage.ServerToken = "-1";
        LevelLoader.Instance.RestartGameInMainMenuLevel();
    }
    /// <summary>
    /// Crea un popup de error por defecto y lanza la accion indicada al cerrarlo
    /// </summary>
    /// <param name="code">Codigo de error</param>
    /// <param name="labelError">Key del label Error</param>
    /// <param name="delegateToExecute">Accion a ejecutar al cerrar el popup</param>
    private void ShowDefaultErrorPopup(WebServiceErrorCodes code, string labelError, System.Action delegateToExecute) {

        string desc = Language.Get(labelError);
        // {@Code} gets the numeric code and {@Line} a newline. For example, "Error
        // {@Code}{@Line}Retry" with code 5 becomes "Error 5" and "Retry" on two lines.
        desc = desc.Replace("{@Code}", ((int)code).ToString());
        desc = desc.Replace("{@Line}", "\n");
		
		AlertMessage.Instance.Show(AlertMessage.Instance.serviceError);
		
		AlertMessage.Instance.labelDescription.Text = desc;
		
		// The close action is bound after Show, so it applies to this popup.
		AlertMessage.Instance.serviceError.buttonClose.TempPressDelegate = delegate {
            delegateToExecute();
    	};

    }
	
	private void ReloadSceneOnServiceFailed(){
		LevelLoader.Instance.RestartGameInMainMenuLevel();
	}

    /// <summary>
    /// Para fijar que todo Salio bien
    /// </summary>
    protected void OnServiceSucceeded(string message) {
        UnityLogger.LogS(this + " succeeded. " + message, MelviNia.Config.SupressedLogConfigKey.Services);

        if (SucceededEvent != null) {
            SucceededEvent();
        }
    }

}
