/*
 * Defines the search node for global entity records, built over ColumnInfo or GroupInfo according
 * to FileSystemSyncView.IsInitialized. Its grammar has two identifier strings, a nullable integer
 * key, a name and an account-system navigation. AssociationFilter creates this node detached
 * through its GlobalIdentityRef. token, so in that role it carries no grouping entries. Its own
 * AccountSystemRef. token lazily creates a nested AccountSystemFilter, and CompileNode then
 * compiles through that member instead of First.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class GlobalEntityFilter :SearchNode
    {



        /// <summary>
        /// Full completion list that Grammar returns when no token is pending; it is filled only in
        /// the constructor.
        /// </summary>
        private ObservableCollection<FieldDescriptor > _fields ;

        public GlobalEntityFilter ():this(false){}

        
        
        

        protected System.Type dataType = null;
        public GlobalEntityFilter (bool detached )
        {
            _fields  = new ObservableCollection<FieldDescriptor >();
			if (FileSystemSyncView.IsInitialized){
				// The flag is read at construction, and every descriptor below repeats the same
				// check, so all of them share this record type.
				dataType    =  typeof (ColumnInfo);}
			else{
				dataType    =  typeof (GroupInfo);}
        
            FieldDescriptor item ;
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        field    =  new FieldDescriptor2(typeof (ColumnInfo),typeof (string),"__477368715","GlobalID",false,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (GroupInfo),typeof (string),"__477368715","GlobalID",false,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("__477368715","GlobalID" , field);
                _fields.Add (item);
            }
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        field    =  new FieldDescriptor2(typeof (ColumnInfo),typeof (string),"__420528092","EntityGID",true,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (GroupInfo),typeof (string),"__420528092","EntityGID",true,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("__420528092","EntityGID" , field);
                _fields.Add (item);
            }
            {
                ComparisonNode field ;
				if (FileSystemSyncView.IsInitialized){
	       	 		// The converter returns null instead of throwing: "17" gives 17, while "" or
	       	 		// "x" gives null, which fits the int? field type.
	       	 		field    =  new ComparisonNode(typeof (ColumnInfo),typeof (int?),"_812263735","EntityKeyID",true,true,v=>{int t;return int.TryParse(v,out t) ?t:(int?)null;} );}
	       	 	else{
	       	 		field    =  new ComparisonNode(typeof (GroupInfo),typeof (int?),"_812263735","EntityKeyID",true,true,v=>{int t;return int.TryParse(v,out t) ?t:(int?)null;} );}


                field.ContainingNode =this;
                item  = new FieldDescriptor ("_812263735","EntityKeyID" , (FieldMeta)field);
                _fields.Add (item);
            }
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        field    =  new FieldDescriptor2(typeof (ColumnInfo),typeof (string),"__1038509522","GlobalName",true,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (GroupInfo),typeof (string),"__1038509522","GlobalName",true,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("__1038509522","GlobalName" , field);
                _fields.Add (item);
            }
            // Navigation token with no metadata, matched by exact text, trailing dot included, in
            // IsKnownOperator and FindOperator.
            item  = new FieldDescriptor ("__1120369905","AccountSystemRef." , null );
            _fields.Add (item);
            {
                PropertyExpression field ;
				if (FileSystemSyncView.IsInitialized){
		 			// The related type follows the flag: LinkItem goes with ColumnInfo and
		 			// ShareItem with GroupInfo. The member name is the one CompileNode navigates
		 			// through.
		 			field    =  new PropertyExpression(typeof (ColumnInfo),typeof (Data.FileSystemVShellDB.LinkItem),"__1933935310","AccountSystemRef",true,false );}
		 		else{
		 			field    =  new PropertyExpression(typeof (GroupInfo),typeof (ShareItem),"__1933935310","AccountSystemRef",true,false );}


                field.ContainingNode =this;
                item  = new FieldDescriptor ("__1933935310","AccountSystemRef" , field);
                _fields.Add (item);
            }
            // Only attached nodes get '(' and '!'; the instance AssociationFilter creates is
            // detached and omits them.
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
            // Reduced list for a pending token; it holds the sub-expression opener only when the
            // node is attached.
            Entries  = new ObservableCollection<FieldDescriptor >();
            if (detached ==false){
                item  = new FieldDescriptor ("","(" , null );
                item.Description = "Sub-expression";
                Entries.Add (item);
            } 
            IsDetached = detached;
        }


        private AccountSystemFilter  _accountSystemFilter =null;
        protected AccountSystemFilter  AccountSystemRef 
        {
            get{return _accountSystemFilter ;}
            set{_accountSystemFilter  = value;}
        }

        
        public override FilterExpression CreateNode ()
        {return new GlobalEntityFilter (){ Context = Context};}


        public override SearchNode CreateChild (bool isRoot )
        {return new GlobalEntityFilter (){ Context = Context , IsRoot = isRoot};}

        

        public override ObservableCollection<FieldDescriptor >   Grammar

        {get{ 
        // Reads as PendingOpenToken != null || (PendingToken != null && !IsOpenGroup). For
        // example, a pending token inside an open group still gets the full field list.
        if (PendingOpenToken != null || PendingToken != null && IsOpenGroup == false) return Entries;
            return _fields;}}


        public override  bool IsKnownOperator(string  token ){

            return token == "AccountSystemRef.";
        }



        public override FilterExpression FindOperator(string  token ){
            
            switch (token )
            {
                case "AccountSystemRef.":
                    // Created detached on first request with RootNode set to this node, then
                    // cached for later calls and for CompileNode.
                    if (AccountSystemRef == null)
                    {AccountSystemRef  = new AccountSystemFilter (true);
                    AccountSystemRef .RootNode  = this;}
                    return AccountSystemRef ;
            }
            
            return null ;
        }





        public override Expression CompileNode (Expression source ,Expression reference ,bool describe ,out string description )
        {
            // When the account-system filter exists it alone is compiled; otherwise First produces
            // the expression.
            if (_accountSystemFilter !=null)
            {
                // A non-null reference is moved to the same member as the source so both sides
                // stay aligned; a null reference stays null.
                if (reference !=null)reference  =Expression.PropertyOrField(reference ,"__1933935310");
                string subDescription;
                var result  =_accountSystemFilter .ToExpression(Expression.PropertyOrField(source,"__1933935310"),reference ,describe ,out subDescription );
                // The description is empty when describe is false; otherwise the localized
                // AccountSystemRef name wraps the sub-description.
                description =describe ? String.Format (StringResources.MemberAccessFmt,QueryParser.GetResourceString("AccountSystemRef", null),subDescription ):"";
                return result ;
            }return First.ToExpression(source ,reference ,describe ,out description );
        }

    }






}
