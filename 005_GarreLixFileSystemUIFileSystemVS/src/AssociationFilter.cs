/*
 * Defines a search node for association records, built over FileRecord6 or ShellRow depending on
 * FileSystemSyncView.IsInitialized when the node is constructed. Its grammar offers two string
 * fields, two navigation tokens and, unless detached, grouping and negation entries. When the
 * parser meets a navigation token, FindOperator creates and caches a nested filter rooted at this
 * node. CompileNode then compiles through the member that the nested filter navigates to, or
 * through First when no nested filter exists.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class AssociationFilter :SearchNode
    {



        /// <summary>
        /// Full completion list that Grammar returns when no token is pending; it is filled only in
        /// the constructor.
        /// </summary>
        private ObservableCollection<FieldDescriptor > _fields ;

        public AssociationFilter ():this(false){}

        
        
        

        protected System.Type dataType = null;
        public AssociationFilter (bool detached )
        {
            _fields  = new ObservableCollection<FieldDescriptor >();
			// The flag picks the record type here and again for each descriptor below, so every
			// descriptor of this node is built over the same record type as dataType.
			if (FileSystemSyncView.IsInitialized){
				dataType    =  typeof (FileRecord6);}
			else{
				dataType    =  typeof (ShellRow);}
        
            FieldDescriptor item ;
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        field    =  new FieldDescriptor2(typeof (FileRecord6),typeof (string),"__661386167","AssocID",false,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (ShellRow),typeof (string),"__661386167","AssocID",false,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("__661386167","AssocID" , field);
                _fields.Add (item);
            }
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        field    =  new FieldDescriptor2(typeof (FileRecord6),typeof (string),"_1307441159","Note",true,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (ShellRow),typeof (string),"_1307441159","Note",true,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("_1307441159","Note" , field);
                _fields.Add (item);
            }
            // Navigation tokens carry no field metadata. IsKnownOperator and FindOperator match
            // this exact text, trailing dot included, so renaming a token here means renaming it
            // there too.
            item  = new FieldDescriptor ("_1261745214","AccessIdentityRef." , null );
            _fields.Add (item);
            item  = new FieldDescriptor ("_1597415842","GlobalIdentityRef." , null );
            _fields.Add (item);
            // Nested filters created by FindOperator pass detached as true, so they get neither
            // '(' nor '!' and their Entries list stays empty.
            if (detached ==false){
                item  = new FieldDescriptor ("","(" , null );
                item.Description = "Sub-expression";
                _fields.Add (item);
            }
            if (detached ==false){
                item  = new FieldDescriptor ("","!" , null );
                item.Description = "Not";
                _fields.Add (item);
            } 
            // Reduced list that Grammar returns while a token is pending; for an attached node it
            // holds only the sub-expression opener.
            Entries  = new ObservableCollection<FieldDescriptor >();
            if (detached ==false){
                item  = new FieldDescriptor ("","(" , null );
                item.Description = "Sub-expression";
                Entries.Add (item);
            } 
            IsDetached = detached;
        }


        private IdentityExpression  _accessIdentityFilter =null;
        protected IdentityExpression  AccessIdentityRef 
        {
            get{return _accessIdentityFilter ;}
            set{_accessIdentityFilter  = value;}
        }
        private GlobalEntityFilter  _globalIdentityFilter =null;
        protected GlobalEntityFilter  GlobalIdentityRef 
        {
            get{return _globalIdentityFilter ;}
            set{_globalIdentityFilter  = value;}
        }

        
        public override FilterExpression CreateNode ()
        {return new AssociationFilter(){ Context = Context};}


        public override SearchNode CreateChild (bool isRoot )
        {return new AssociationFilter (){ Context = Context , IsRoot = isRoot};}

        

        public override ObservableCollection<FieldDescriptor >   Grammar

        {get{ 
        // && binds tighter than ||, so this reads PendingOpenToken != null || (PendingToken !=
        // null && !IsOpenGroup). For example, PendingToken set with IsOpenGroup true falls through
        // to _fields, while any pending open token yields Entries.
        if (PendingOpenToken != null || PendingToken != null && IsOpenGroup == false) return Entries;
            return _fields;}}


        public override  bool IsKnownOperator(string  token ){

            return token == "AccessIdentityRef." || token == "GlobalIdentityRef.";
        }



        public override FilterExpression FindOperator(string  token ){
            
            switch (token )
            {
                case "AccessIdentityRef.":
                    // Each nested filter is created on first request and kept in its backing
                    // field, so a repeated token returns the same instance and CompileNode later
                    // finds it.
                    if (AccessIdentityRef == null)
                    {AccessIdentityRef  = new IdentityExpression (true);
                    AccessIdentityRef .RootNode  = this;}
                    return AccessIdentityRef ;
                case "GlobalIdentityRef.":
                    if (GlobalIdentityRef == null)
                    {GlobalIdentityRef  = new GlobalEntityFilter (true);
                    GlobalIdentityRef .RootNode  = this;}
                    return GlobalIdentityRef ;
            }
            
            return null ;
        }





        public override Expression CompileNode (Expression source ,Expression reference ,bool describe ,out string description )
        {
            // If both nested filters exist, only the access identity one is compiled. The global
            // one is used only when the access one is null, and First only when neither exists.
            if (_accessIdentityFilter !=null)
            {
                // A non-null reference is moved to the same member as the source, so both sides of
                // the nested comparison address matching objects; a null reference stays null.
                if (reference !=null)reference  =Expression.PropertyOrField(reference ,"_679058750");
                string subDescription;
                var result  =_accessIdentityFilter .ToExpression(Expression.PropertyOrField(source,"_679058750"),reference ,describe ,out subDescription );
                description =describe ? String.Format (StringResources.MemberAccessFmt,QueryParser.GetResourceString("AccessIdentityRef", null),subDescription ):"";
                return result ;
            }if (_globalIdentityFilter !=null)
            {
                if (reference !=null)reference  =Expression.PropertyOrField(reference ,"_1919860472");
                string subDescription;
                var result  =_globalIdentityFilter .ToExpression(Expression.PropertyOrField(source,"_1919860472"),reference ,describe ,out subDescription );
                description =describe ? String.Format (StringResources.MemberAccessFmt,QueryParser.GetResourceString("GlobalIdentityRef", null),subDescription ):"";
                return result ;
            }return First.ToExpression(source ,reference ,describe ,out description );
        }

    }






}
