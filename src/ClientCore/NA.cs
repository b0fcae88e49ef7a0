using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Privevex.Noah.ClientCore
{
    public class UnBoundAction : BaseObject, Privevex.Noah.ClientIF.IUnBoundAction
    {
        private
         System.DateTime m_CreateDate;
        private
         System.DateTime m_LastModifiedDate;
        private
         int m_UserID;
        private
         string m_UserInitials;
        private
         int m_ModuleID;
        private
         string m_Description;
        private
         short m_DeviceType;
        private
         short m_DataTypeCode;
        private
         short m_DataFmtStd;
        private
         short m_DataFmtExt;
        private
         byte[] m_PrivateData;
        private
         byte[] m_PublicData;
        private
         bool m_Removed;
        private
         bool m_Hidden;
        private
         DateTime m_ActionGroup;

       internal
         Guid m_ActionGUID;
        internal
         int m_ActionID;
        internal
         Guid m_UserGUID;
        internal
         Guid? m_ActionGroupGUID;
       private
         int[] m_ReferencedActionIDs;

        private
         NoahDataObjects.UnBoundAction m_action;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UnBoundAction()
    {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void
SetVariables( NoahDataObjects.UnBoundAction action)
        {
            m_action = action;
            m_ActionID = action.ActionID;
            m_CreateDate = action.CreateDate;
            m_LastModifiedDate = action.LastModifiedDate;
            m_UserID = action.UserID;
            m_UserInitials = action.UserInitials;
            m_ModuleID = action.ModuleID;
            m_Description = action.Description;
            m_DeviceType = action.DeviceType;
            m_DataTypeCode = action.DataTypeCode;
            m_DataFmtStd = action.DataFmtStd;
            m_DataFmtExt = action.DataFmtExt;
            m_PrivateData = action.PrivateData;
            m_PublicData = action.PublicData;
            m_Removed = action.Removed;
            m_Hidden = action.Hidden;
            m_ActionGroup = action.ActionGroup;
            m_ActionGUID = action.ActionGUID;
            m_UserGUID = action.UserGUID;
            m_ActionGroupGUID = action.ActionGroupGUID;
        }


        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void
ReestablishDataObjectMember()
        {
        }

        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public
UnBoundAction( NoahDataObjects.UnBoundAction action)
        {
            SetVariables(action);
        }

        
        bool UpdateActionWhenUpdateRefIds = false;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private
 Privevex.Noah.ClientIF.NoahVersionType GetNoahVersionType(int InstanceID)
        {
            var at = CurrentSession(InstanceID).NC.ServerDesiredApp(InstanceID);
            return ( Privevex.Noah.ClientIF.NoahVersionType)  at.Noah3Mode;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private
 void UpdateAction(int InstanceID, Privevex.Noah.ClientIF.NCEventType EventType, byte[] _PublicData, byte[] _PrivateData)
        {
        var o = new NoahDataObjects.UnBoundAction();

        var nc = CurrentSession(InstanceID).NC;

        o.CreateDate = CreateDate(InstanceID);
        o.LastModifiedDate = LastModifiedDate(InstanceID);
        o.UserID = UserID(InstanceID);
        o.UserInitials = UserInitials(InstanceID);
        o.ModuleID = ModuleID(InstanceID);
        o.Description = Description(InstanceID);
        o.DeviceType = DeviceType(InstanceID);
        o.DataTypeCode = DataTypeCode(InstanceID);
        o.DataFmtStd = DataFmtStd(InstanceID);
        o.DataFmtExt = DataFmtExt(InstanceID);
        o.PrivateData = _PrivateData;
        o.PublicData = _PublicData;
        o.Removed = IsRemoved(InstanceID);
        o.Hidden = Hidden(InstanceID);
        o.ActionGroup = ActionGroup(InstanceID);
        o.ActionGUID = ActionGUID(InstanceID);
        o.UserGUID = UserGUID(InstanceID);
        o.ActionGroupGUID = ActionGroupGUID(InstanceID);


        int[] refactionids = null;
if (UpdateActionWhenUpdateRefIds) refactionids = ReferencedActionIDs(InstanceID);

 var opT = NoahServerProxy.opType.update ;

        switch (EventType)
        {
            case Privevex.Noah.ClientIF.NCEventType.UpdateMobileData:
            case Privevex.Noah.ClientIF.NCEventType.UpdateNormalAction:
                opT = NoahServerProxy.opType.update;
                break;

            case Privevex.Noah.ClientIF.NCEventType.CreateNewDerivedAction:
            case Privevex.Noah.ClientIF.NCEventType.UpdateNativeActionToMobileAction:
            case Privevex.Noah.ClientIF.NCEventType.UpdateNativeActionToDerivedAction:
                opT = NoahServerProxy.opType.create;
                break;
        }
var id= nc.UpdateServerUnBoundAction(InstanceID, o, refactionids, opT);
SaveMsgCBWithReturnValue(InstanceID, id  , EventType, this, null);

UpdateActionWhenUpdateRefIds = false;
     
        }

 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
System.DateTime CreateDate(int InstanceID)
        {
            return m_CreateDate;
        }

        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
System.DateTime LastModifiedDate(int InstanceID)
        {
            return m_LastModifiedDate;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
int UserID(int InstanceID)
        {
            return m_UserID;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
string UserInitials(int InstanceID)
        {
            return m_UserInitials;
        }

        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
int ModuleID(int InstanceID)
        {
            return m_ModuleID;
        }

        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
string Description(int InstanceID)
        {
            return m_Description;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
short DeviceType(int InstanceID)
        {
            return m_DeviceType;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
short DataTypeCode(int InstanceID)
        {
            return m_DataTypeCode;
        }
        

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
short DataFmtStd(int InstanceID)
        {
            return m_DataFmtStd;
        }
        

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
short DataFmtExt(int InstanceID)
        {
            return m_DataFmtExt;
        }

        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetPublicPrivateDataFromServer(int InstanceID)
        {

var d = CurrentSession(InstanceID).NC.RetrieveActionData(InstanceID, ActionGUID(InstanceID), CreateDate(InstanceID));

 m_PrivateData = d.SavedUnBoundActionINF.PrivateData;
 m_PublicData = d.SavedUnBoundActionINF.PublicData;
          
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private byte[] GetPrivateOrPublicdata(int InstanceID, bool GetPrivate)
        {

            byte [] d = null;

            if (GetPrivate)
                d = this.m_PrivateData;
            else
                d = this.m_PublicData;



            if ((d == null) || (this.m_Removed == true))
            {
                Privevex.Noah.ClientCore.Session s = CurrentSession(InstanceID);

                if (s.BlockGetDataObjectsFromSrvr == false)
                {
                    GetPublicPrivateDataFromServer(InstanceID);

                    if (GetPrivate)
                        d = this.m_PrivateData;
                    else
                        d = this.m_PublicData;

                }
                else
                {
                    return null;
                }
            }

            return d;
        }
	

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
byte[] PrivateData(int InstanceID)
        {
            return GetPrivateOrPublicdata(InstanceID, true);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void PutPrivateData(int InstanceID, byte[] Data)
        {
            m_PrivateData = Data;
            ChangeState(InstanceID, Privevex.Noah.ClientIF.UBAState.Modified);

        UpdateAction(InstanceID, Privevex.Noah.ClientIF.NCEventType.UpdateNormalAction, m_PublicData, Data);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
byte[] PublicData(int InstanceID)
        {
            return GetPrivateOrPublicdata(InstanceID, false);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void PutPublicData(int InstanceID, byte[] Data)
        {
            m_PublicData = Data;
            ChangeState(InstanceID, Privevex.Noah.ClientIF.UBAState.Modified);

        
           UpdateAction(InstanceID, Privevex.Noah.ClientIF.NCEventType.UpdateNormalAction, Data, m_PrivateData);
            
        
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private 
void Removed(int InstanceID, bool Removed)
        {
            m_Removed = Removed;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
bool IsRemoved(int InstanceID)
        {
            return this.m_Removed ;
        }

        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void Remove(int InstanceID)
        {
            Privevex.Noah.ClientCore.Session s = base.CurrentSession(InstanceID);
            s.NC.RemoveServerUnBoundAction(InstanceID, ActionGUID(InstanceID), CreateDate(InstanceID));
            this.m_Removed = true;
        }

        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void Restore(int InstanceID)
        {
            Privevex.Noah.ClientCore.Session s = base.CurrentSession(InstanceID);
            s.NC.RestoreServerUnBoundAction(InstanceID, ActionGUID(InstanceID), CreateDate(InstanceID));
            this.m_Removed = false;

           
        }

        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
bool Hidden(int InstanceID)
        {
            return this.m_Hidden ;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
DateTime ActionGroup(int InstanceID)
        {
                return m_ActionGroup;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
Guid ActionGUID(int InstanceID)
        {
                return m_ActionGUID ;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
Guid UserGUID(int InstanceID)
        {
                return m_UserGUID ;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
Guid? ActionGroupGUID(int InstanceID)
        {
                return m_ActionGroupGUID ;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
int[] ReferencedActionIDs(int InstanceID)
        {
            int[] d = m_ReferencedActionIDs;


            Privevex.Noah.ClientCore.Session s = CurrentSession(InstanceID);

            if (s.BlockGetDataObjectsFromSrvr == false)
            {

                var dr = CurrentSession(InstanceID).NC.RetrieveActionRefIds(InstanceID, ActionGUID(InstanceID));
                if (dr != null)
            {
                d = dr.RefIDs;
                m_ReferencedActionIDs = d;
            }

            }
            else
            {
                d = null;

            }
            return d;

                 }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void  ReferencedActionIDs(int InstanceID, int [] ReferencedActionIDs)
        {
        
        SetReferencedActionIDsNoEvent(InstanceID, ReferencedActionIDs, true);
 
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public
void SetReferencedActionIDsNoEvent(int InstanceID, int[] RefIDs, bool SaveOnServer)
        {
            m_ReferencedActionIDs = RefIDs;
            ChangeState(InstanceID, Privevex.Noah.ClientIF.UBAState.Modified);
            UpdateActionWhenUpdateRefIds = true;

            if (SaveOnServer)
            {
                var nc = CurrentSession(InstanceID).NC;

                var refIds = new NoahDataObjects.UnBoundActionRefIds();
                refIds.RefIDs = m_ReferencedActionIDs;
                refIds.ActionGUID = m_ActionGUID;


                

                
                nc.UpdateServerUnBoundActionRefIds(InstanceID, refIds);





                Privevex.Noah.ClientIF.NCMsg msg = CurrentSession(InstanceID).NC.ObjectMap(InstanceID).SetMsg;

                if (msg != null)
                {
                    msg(InstanceID, this, Privevex.Noah.ClientIF.NCEventType.UpdateRefIds, null);
                }
            }



        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public
 void UpdateObject( int InstanceID, Privevex.Noah.ClientIF.NCEventType EventType)
        {
            UpdateAction(InstanceID, EventType, m_PublicData, m_PrivateData); 
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public
void UpdateReferencedIDsFromServer(int InstanceID, Privevex.Noah.ClientIF.NCEventType EventType)
        {
            var dr = CurrentSession(InstanceID).NC.RetrieveActionRefIds(InstanceID, ActionGUID(InstanceID));
            if (dr != null)
            {
                var d = dr.RefIDs;
                m_ReferencedActionIDs = d;
            }


            Privevex.Noah.ClientIF.NCMsg msg = CurrentSession(InstanceID).NC.ObjectMap(InstanceID).SetMsg;

            if (msg != null)
            {
                msg(InstanceID, this, EventType, null);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
ReadOnlyCollection<NoahDataObjects.UnBoundAction> GetArchivedUnBoundActions(int InstanceID)
        {
            NoahDataObjects.UnBoundAction[] returnedactions = CurrentSession(InstanceID).NC.GetArchivedUnBoundActions(InstanceID, ActionGUID(InstanceID), CreateDate(InstanceID));
            return Array.AsReadOnly<NoahDataObjects.UnBoundAction>(returnedactions);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
byte[] ConvertData(int InstanceID, short toFormat)
        {
            return CurrentSession(InstanceID).NC.ConvertUnBoundActionData(InstanceID, ActionGUID(InstanceID), CreateDate(InstanceID), (ushort)toFormat);
        }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void Update(int InstanceID, string description, short? devicetype, int? moduleid, byte[] publicdata, byte[] privatedata, int[] refactionids, short? DataTypeCode, short? DataFmtStd, short? DataFmtExt, bool? Hidden, DateTime? actionGroup, Guid? actioGroupGUID)
        {
            m_Description = description ?? m_Description;
            m_DeviceType = devicetype ?? m_DeviceType;
            m_ModuleID = moduleid ?? m_ModuleID;
            m_PublicData = publicdata ?? m_PublicData;
            m_PrivateData = privatedata ?? m_PrivateData;
            m_DataTypeCode = DataTypeCode ?? m_DataTypeCode;
            m_DataFmtStd = DataFmtStd ?? m_DataFmtStd;
            m_DataFmtExt = DataFmtExt ?? m_DataFmtExt;
            m_Hidden = Hidden ?? m_Hidden;
            m_ActionGroup = actionGroup ?? m_ActionGroup;
            m_ActionGroupGUID = actioGroupGUID ?? m_ActionGroupGUID;
            if (refactionids != null)
                SetReferencedActionIDsNoEvent(InstanceID, refactionids, true);
            ChangeState(InstanceID, Privevex.Noah.ClientIF.UBAState.Modified);
            UpdateAction(InstanceID, Privevex.Noah.ClientIF.NCEventType.UpdateNormalAction, m_PublicData, m_PrivateData);
        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Retrieve(int InstanceID, out int Id, out DateTime CreateDate, out DateTime LastModifiedDate,
            out int UserID, out string UserInitials, out int ModuleID,
            out string Description, out short DeviceType, out short DataTypeCode,
            out short DataFmtStd, out short DataFmtExt, out bool Removed,
            out bool Hidden, out DateTime ActionGroup, out Guid ActionGUID, out Guid UserGUID, out Guid? ActionGroupGUID)
        {

Removed = true;
            var r = CurrentSession(InstanceID);

            string t=null ;
            var nc = r.NC ;

            int id ;
            
            int userID ;
                   
            int moduleID ;

            byte [] d1=null, d2=null;

            

            nc.RetrieveActionHeaderData(InstanceID, m_ActionGUID, out   id, out  CreateDate, out  LastModifiedDate,
                                                   out  userID, out  t,
                                                   out   moduleID, out   Description, out   DeviceType, out   DataTypeCode,
                                                   out   DataFmtStd, out   DataFmtExt, out   d1, out   d2, out   Removed,
                                                    out   Hidden, out   ActionGroup, out   ActionGUID, out   UserGUID, out ActionGroupGUID);

            Id = id;
            UserID = userID;
            UserInitials = t;
            ModuleID = moduleID;

        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckActionGroupLoaded()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int[] GetLocalReferencedActionIDs()
        {
            if (this.m_ReferencedActionIDs != null && this.m_ReferencedActionIDs.Length != 0) {
                return this.m_ReferencedActionIDs;
            } else {
                return null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckAppTypeSupported()
        {
            Privevex.Noah.ClientIF.NoahAppType appType = CurrentSession(0).NC.ServerDesiredApp(0);

            if (appType.Noah3Mode == (int)Privevex.Noah.ClientIF.NoahVersionType.NoahV3ModeStatusBoard)
            {
                throw new System.InvalidOperationException("Error: Not implemeted in App Type: " + appType.AppDescr);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int[] GetRefActionIDsFromServer()
        {
            return CurrentSession(0).NC.GetRefActionIDs(0, this.ActionGUID(0), true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NoahDataObjects.UnBoundAction[] GetSearchedReferencedActions()
        {
            var t = CurrentSession(0).NC.GetRefActions(0, ActionGUID(0), true);
            return CurrentSession(0).NC.GetSearchedUnBoundActions(0,null, t);
        }
    }

    class UserSetupSHA1Inf
    {
        internal int ModuleID;
        internal byte[] SHA1;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal UserSetupSHA1Inf(int moduleID, byte[] sha1)
        {
            ModuleID = moduleID;
            SHA1 = sha1;
        }
    }

    public class User : BaseObject , Privevex.Noah.ClientIF.IUser
    {

         internal string m_UserInitials;
        internal string m_UserName;
        internal string m_LoginName;
        internal System.DateTime m_CreateDate;
        internal Guid m_UserGUID;


        List<UserSetupSHA1Inf> UserSetupSHA1;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public User(NoahDataObjects.User user)
        {
            UserSetupSHA1 = new List<UserSetupSHA1Inf>();
        
            m_UserInitials = user.UserInitials;
            m_UserName = user.UserName;
            m_LoginName = user.LoginName;
            m_CreateDate = user.CreateDate;
            m_UserGUID = user.UserGUID;

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
string UserInitials(int InstanceID)
        {
        
        return m_UserInitials;
     }  
        


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
string UserName(int InstanceID)
        {
        
        return m_UserName;
     }  
        
  

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
string UserLoginName(int InstanceID)
        {
        
        return m_LoginName;
     }  
        
  

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
System.DateTime CreateDate(int InstanceID)
        {
        
            return m_CreateDate;
     }  
        
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
Guid UserGUID(int InstanceID)
        {
        
            return m_UserGUID;
     }  


                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        int GetIndexUserSetupSHA1List(int ModuleID)
        {
            return UserSetupSHA1.FindIndex(psi => {return psi.ModuleID == ModuleID ;});
    
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UpdateUserSetupSHA1List(int ModuleID, byte[] UserSetup)
        {
            int idx = GetIndexUserSetupSHA1List(ModuleID);

     
                if (UserSetup != null)
                {
                     var sha1 = Util.CalculateSHA1(UserSetup);

                        if (idx >= 0)
                        {
                        var psi = UserSetupSHA1[idx];

                        if (Util.CompareSHA1(psi.SHA1, sha1) == false)
                        {
                            psi.SHA1 = sha1;
                        }
                        }
                        else
                        {
                    
                        UserSetupSHA1.Add(new UserSetupSHA1Inf(ModuleID, sha1));
                        }

                }
                else
                {
                     if (idx >= 0)
                    {
                    
                        UserSetupSHA1.RemoveAt(idx);
                    }

                }
     
                    
 

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void CheckUseretupChanged(bool FireEvent)
        {
            foreach (var psi in UserSetupSHA1.ToArray())
            {

                bool SHA1Changed = false;

                byte[]  sha1= null;
                byte[] oldSHA1 = psi.SHA1;
                    var newValue = GetUserSetup(0,  psi.ModuleID);
                

                    if (newValue != null)
                    {
                        sha1 = Util.CalculateSHA1(newValue);

                        if (Util.CompareSHA1(sha1, oldSHA1) == false)
                            SHA1Changed = true;
                    }
                



                if (SHA1Changed == true)
                {
                    UpdateUserSetupSHA1List(psi.ModuleID, newValue);

                    DoUserSetupChangedNotification( psi.ModuleID);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
byte[] GetUserSetup(int InstanceID, int ModuleID)
        {
            var session = CurrentSession(InstanceID);
            var up = session.UserProfile;

            byte[] d = null;
            bool ExistsInList = false;

            var idx = GetIndexUserSetupSHA1List(ModuleID);

            if (idx >= 0)
            {
                d = up.GetBytesFromHash(ModuleID);

                if (d != null)
                {
                    ExistsInList = true;
                }
            }
            else
            {
                d = null;
            }

            var sb = session.SessionBlock;

            if (sb != null)
            {
                d = sb.GetUserSetup(InstanceID, ModuleID);

                UpdateUserSetupSHA1List(ModuleID, d);

                if ((d != null) && (ExistsInList == false))
            {
                    UpdateProfile(InstanceID, null, ModuleID, d);

                    DoUserSetupChangedNotification(ModuleID);                
            }


            }
            else if (session.BlockGetDataObjectsFromSrvr == false)
            {

                d = up.GetBytesFromHash(ModuleID);

                if (d != null)
                {
                    ExistsInList = true;
                }
                else
                {

                    var userinf = GetNoahDataObjectFromServer();

                    if (userinf != null)
                    {
                        ExistsInList = true;
                        up.LoadProfile(ref userinf, true, false);

                        d = up.GetBytesFromHash(ModuleID);
                        UpdateUserSetupSHA1List(ModuleID, d);

                    }
                    else
                    {

                        d = null;
                    }
                }
            }
            else
            {
                d = null;
            }

            if ((ExistsInList == false))
            {
                UpdateUserSetupSHA1List(ModuleID, d);
            }
            return d;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void DeleteUserSetup(int InstanceID, int ModuleId)
        {

            var session = CurrentSession(InstanceID);

            session.NC.DeleteUserSetup(InstanceID, ModuleId);
            var up = session.UserProfile;

            up.RemoveFromHash(ModuleId);
  

            DoUserSetupDeletedNotification(ModuleId);

            UpdateUserSetupSHA1List(ModuleId, null);

        }
        
        
        

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void PutUserSetup(int InstanceID, int ModuleID, byte[] newVal)
        {
            
            UpdateProfile(  InstanceID, null, ModuleID , newVal);

            var nc = CurrentSession(InstanceID).NC;



            nc.UpdateUserSetup(InstanceID, ModuleID, UserSetupStatusFlags.USSF_AdminSetByUser, newVal);

                             


            UpdateUserSetupSHA1List(ModuleID, newVal);

            if (newVal != null)
            {
                DoUserSetupUpdatedNotification(ModuleID);
            }
            else
            {
                DoUserSetupDeletedNotification(ModuleID);
            }

        }




        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void UserUpdated(int InstanceID)

        {

        NoahDataObjects.User newUserINF ;

        var session = CurrentSession(InstanceID);
        var nc = session.NC;


        nc.RetrieveUser(InstanceID, UserGUID(InstanceID), 0);


       


               
            ProcessUserUpdate(InstanceID, nc, session, session.UserProfile, out _, out _, out _, out _, out _, out _, out _, out _, out _, out newUserINF, out _, out _);

            this.m_CreateDate = newUserINF.CreateDate;
           this.m_UserInitials = newUserINF.UserInitials;
        this.m_UserName = newUserINF.UserName;
        this.m_LoginName = newUserINF.LoginName;

        this.m_Modified = true;
        if (this.m_UserChanged != null) {
            this.m_UserChanged(0, this, Privevex.Noah.ClientIF.NCEventType.UserChanged, this);
        }

        }
	
        
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void UserSetupDeleted(int InstanceID, int ModuleID)

        {

            this.m_Modified = true;

            var idx = GetIndexUserSetupSHA1List(ModuleID);

            if (idx >= 0)
            {
                
                UserSetupSHA1.RemoveAt(idx);
            }

    
    UserSetupDeletedMsgCB(InstanceID, ModuleID);
        
        
        }
        
      
        
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void UserSetupUpdated(int InstanceID, int ModuleID)

        {

            this.m_Modified = true;

            var idx = GetIndexUserSetupSHA1List(ModuleID);

            if (idx >= 0)
            {
                UserSetupSHA1.RemoveAt(idx);
            }
            
         UserSetupUpdatedMsgCB(InstanceID, ModuleID);
        
        }

     

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        NoahDataObjects.User GetNoahDataObjectFromServer()
        {
            int i = 0;
        
            var session = CurrentSession(i);
   
            var r = session.NC.RetrieveUser(i, session.UserProfile.UserID, 0);

            NoahDataObjects.User userinf = null;

            if (r != null)
            {
                userinf = r.UserINF;
            }

                return userinf;

        }
    }

	
    public static
class Constants
{ 

    public enum ServerConnectType {
          undefined = 0,
          GC    = 1,
          REST = 2,
          NoahEsREST = 3

    } ;

    public
const string StandbyEventName = "StandbyEvent";
    
    public
const string ResumeEventName = "ResumeEvent";
        
        public
const int S_OK = 0;

}

    public
 class Util
    {
        static readonly string InstallPath = PRIVEVEX.Noah.CommonUtil.Util.GetNoah4InstallationPath();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetNoah4InstallationPath() { return InstallPath; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetNoahDataPath() { return PRIVEVEX.Noah.CommonUtil.Util.GetNoahDataPath(); }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static
 bool IsGUID(string s)
        {
        try {
            var g = new Guid(s);

            return true;
        }
        catch (FormatException) {


        }
        catch (ArgumentException) {
        }

        return false;
        }
	

        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static
 System.Collections.Generic.List<object> MakeObjectList<T>(System.Collections.Generic.List <T> lt)
        {
        var lo = new System.Collections.Generic.List<object>();
        foreach (var o in lt) {
            lo.Add(o);
        }
        return lo;

        }


            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
static int MakeModuleID(int ManufactureID, int ManufactureModuleID)
        {
        
        int moduleId = 0;

        
moduleId = ManufactureID << 16;
        
        
moduleId += ManufactureModuleID;

        return moduleId;
      }
        
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static
bool IsPath(string p, string RegKey)
        {
            return false ;
        }

        
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
static bool IsComComponentInstalled(string GUIDorProgID)
        {
            


        
            if (!IsGUID(GUIDorProgID))
            {
                return IsPath(Noah4ClientObjectRegistryInformation.ApplicationInterfacenameRegKey, Noah4ClientObjectRegistryInformation.ApplicationInterfacename );
            }

            return false;
        }
	

        
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
static bool IsCorrectModuleInstServerInstalled()
        {


            return true;
        
        }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
static string NoahAppTypeFormat(Privevex.Noah.ClientIF.NoahAppType at)
        {

        return at.GetType().ToString();
        }
     
        
        

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
static string FormatMobileCnf(Privevex.Noah.ClientIF.IMobileCnf ic)
        {

           return "--------------------------------------" +
                        ic.ClientID(0) + ", " + ic.ClhostID(0) + ", " +
                        ic.Logpath(0) + ", " + ic.TCPTraceLog(0) + ", " + ic.TCPTraceLogPath(0) + ", " +
                        ic.NetDef(0)[0].nw + ", " + ic.NetDef(0)[0].bt + "," + ic.NetDef(0)[1].nw + "," +
                        ic.NetDef(0)[1].bt + "," + ic.NetDef(0)[2].nw + "," + ic.NetDef(0)[2].bt + "," +
                        ic.BackupMode(0) + ", " + ic.Hostprocfile(0) + ", " + ic.Hostprocpath(0) + ", " +
                        ic.SecMode(0) + ", " + ic.ResendAfterTimeout(0) + ", " + ic.CacheDir(0) + ", " +
                        ic.PreLoadHistory(0) + ", " + ic.AdvancePayloadData(0) + ", " + ic.WriteFullMsgLog(0);

        }

        
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
static string FormatAcceptDataProcessingAgreement(Privevex.Noah.ClientIF.IAcceptDataProcessingAgreement ic)
        {

        return ic.NoahServerBaseUrl(0) + ", " +
               ic.Accept(0, ClientIF.AcceptType.ComdImmediateCall) + ", " +
               ic.Accept(0, ClientIF.AcceptType.ComdClientLog) + ", " +
               ic.Accept(0, ClientIF.AcceptType.ComdClientPerformance) + ", " +

               ic.Accept(0, ClientIF.AcceptType.ComdDiagnostics) + ", " +

               ic.Accept(0, ClientIF.AcceptType.MarketingCompany) + ", " +
               ic.Accept(0, ClientIF.AcceptType.MarketingPartner) + ", " +

               ic.Accept(0, ClientIF.AcceptType.Basic) + ", " +
               ic.Accept(0, ClientIF.AcceptType.NoahInsight) + ", " +
               ic.Accept(0, ClientIF.AcceptType.UserGuide);

        }

	

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
static bool CompareSHA1( byte[] s1, byte[] s2)
         {
            



         if (s1 == null){
        return false;
        }
            if (s2 == null) {
        return false;
        }

        if (s1.Length != s2.Length) {
        return false;
        }


        for (int i = 0; i < s1.Length; i++) {

            if (s1[i] != s2[i]) 
            return false;
        }


        return true;
        


        }

        

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
static byte [] CalculateSHA1( byte[] Input)
        {
        if (Input == null){
        return null;
        }
        
        
        using (var SHA1CSP = new System.Security.Cryptography.SHA1CryptoServiceProvider())
        {
      return SHA1CSP.ComputeHash(Input);
        }
     }

    }

    public
class DataDescr : RemoteByRef , Privevex.Noah.ClientIF.IDataDescr
    {
        public
short m_DataType;
        public
 short m_DataFmtStd;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
DataDescr(short dataType, short  dataFmtStd)
        {
        


        
        this.m_DataType= dataType;
        this.m_DataFmtStd= dataFmtStd;
      }

	

        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
short DataType(int InstanceID)
        {
        
            return m_DataType;
     }  
        

   
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
short DataFmtStd(int InstanceID)
        {
        
            return m_DataFmtStd;
     }  
        

   
    }

    public
    class ManufacModulIds : RemoteByRef, Privevex.Noah.ClientIF.IManufacModulIds
    {
        public
short m_ManufactureID;
        public
 short m_ManufactureModuleID;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
ManufacModulIds(short ManufactureID, short  ManufactureModuleID)
        {
        
        
        this.m_ManufactureID = ManufactureID;
        this.m_ManufactureModuleID = ManufactureModuleID;
      }
        
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
short ManufactureID(int InstanceID)
        {
        
            return m_ManufactureID;
     }  
        

   
        
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
short ManufactureModuleID(int InstanceID)
        {
        
            return m_ManufactureModuleID;
     }  
        

    }

    public
class RunningModuleDescr :  RemoteByRef, Privevex.Noah.ClientIF.IRunningModuleDescr
    {

    volatile
 internal int m_ModuleID;

    volatile
 internal int m_TableHandle;

        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
RunningModuleDescr()
        {
        
      }
        
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
RunningModuleDescr(int moduleID, int tableHandle)
        {
        
        
        
        this.m_ModuleID = moduleID;
        this.m_TableHandle= tableHandle;
      }

	

        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
int ModuleID(int InstanceID)
        {
        
            return m_ModuleID;
     }  


        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
int TableHandle(int InstanceID)
        {
        
            return m_TableHandle;
     }  
        

   
    }

    public
class NCTrackingHandler : System.Runtime.Remoting.Services.ITrackingHandler {
        

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void MarshaledObject(object obj, System.Runtime.Remoting.ObjRef @or)
        {
      }

	

        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void UnmarshaledObject(object obj, System.Runtime.Remoting.ObjRef @or)
        {
      }

	

        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void DisconnectedObject(object obj)
        {
      }

	

    }

    public
 class RemoteByRef : System.MarshalByRefObject {
	}

    public
class InstanceIDCheck
{
    
    object Locker;

    int Allocated;
    int Used;
    int [] InstanceIDs;

    bool InternalError;

    
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
InstanceIDCheck(bool PerformCheck)
        {
#if INSTANCEIDCheck
            Locker = new object();

            PerformCheck = true;
#else
       Locker = null;
#endif
            if (PerformCheck == true) {

        

     Allocated = 0;
     Used = 0;
    InstanceIDs = new int[300 ];
            }
        }
        
        
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ReAllocate()
        {
        

        var NewAllocated = Allocated + 300;
    var NewInstanceIDs = new int[NewAllocated];

    System.Array.Copy(InstanceIDs , NewInstanceIDs , Used );

        

    InstanceIDs = NewInstanceIDs;
    Allocated = NewAllocated;
    }

	

        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void Add(int InstanceID)
        {
          if (Locker == null) {
        return;
        }
        
        
        System.Threading.Monitor.Enter(Locker);
        try {

        if ( Used >= Allocated) 
    ReAllocate()
    ;
        
        for (int i = 0 ; i < Used; i++) {
     if (InstanceIDs[i] == InstanceID) {

        InternalError = true;

        throw new System.InvalidOperationException("[InstanceIDCheck.Add]: InternalError -  Multiple adding of instance: " + InstanceID);
    }
    }
        

    
    InstanceIDs[Used] = InstanceID;
    
    Used = Used + 1;

        }
     finally {
        System.Threading.Monitor.Exit(Locker);
        }
    }

	



  
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void Delete(int InstanceID)
        {
           if (Locker == null) {
        return;
        }
        
        
        System.Threading.Monitor.Enter(Locker);
        
        try {

        if (Allocated == 0){

        InternalError = true;

        throw new System.InvalidOperationException( "[InstanceIDCheck.Delete]: InternalError - Free without allocate, instance: " + InstanceID);
        }
        

        for (int i = 0 ; i < Used; i++) {
        if (InstanceIDs[i] == InstanceID) {

    
        Used = Used - 1;
    InstanceIDs[i] = InstanceIDs[Used ];


            return;
        }
    }


    InternalError = true;

        throw new System.InvalidOperationException("[InstanceIDCheck.Delete]: InternalError  - Deleting unused instance: " + InstanceID);



        }
        finally {
        System.Threading.Monitor.Exit(Locker);
        }


    }

	
  
    
        
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
bool Check(int InstanceID , bool ThrowException = true)
        {
        
                 if (Locker == null) {
        return false;
        }

        

        if (InstanceID == 0) {
                     throw new System.InvalidOperationException("[InstanceIDCheck.Check]: InternalError  - Accessing uninitialized InstanceID ");

     }
        System.Threading.Monitor.Enter(Locker);
        
        
        try {

        

        for (int i = 0 ; i < Used; i++) {
        if (InstanceIDs[i] == InstanceID) {

            return false ;
        }
    }

    bool UsedAfterFree = false;
                
        for (int i2 = Used ; i2 < Allocated ; i2++) {
            if (InstanceIDs[i2] == InstanceID) {

            UsedAfterFree = true;
            break;
        }
    }



        InternalError = true;
    if (ThrowException == true)
    {

        if (UsedAfterFree == false)
        {
            throw new System.InvalidOperationException("[InstanceIDCheck.Check]: InternalError  - Accessing uninitialized InstanceID: " + InstanceID);
        }
        else
        {

            throw new System.InvalidOperationException("[InstanceIDCheck.Check]: InternalError  - Using instance after delete ,Instance: " + InstanceID);

            }
            }

            return true;
        
            }
        finally {
        System.Threading.Monitor.Exit(Locker);
        }


    }
	


    
        
        
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public 
void Dump(string CalledFrom)
        {
 
          if (Locker == null) {
        return;
        }
        
        
        System.Threading.Monitor.Enter(Locker);
        
        try {


        var now = System.DateTime.Now;

            var line1 = "[" + now.ToString(  "yyyy-MM-dd") + " " + now.ToString( "HH:mm:ss") + "] Allocated: " + Allocated + ", Used: " + Used + ", InternalError: " + InternalError + " ";

        var line2 = CalledFrom +  "----------------";


System.IO.File.AppendAllLines("c:\\logbip.txt", new List<string>{line1, line2});
        
            
        }
        finally {
        System.Threading.Monitor.Exit(Locker);
        }

      
    }
	
    
}

}
