/*
 * Defines the search node for remote-site records, built over RemoteSiteRecord or
 * LegacyRemoteSiteRecord according to FileSystemSyncView.IsInitialized. This is the same pair
 * FileSystemRootFilter picks for its RemoteSiteRef property. The grammar holds identifier, host,
 * protocol, name and port fields, plus grouping entries when the node is attached. Unlike the
 * other filters it has no navigation tokens, so IsKnownOperator always answers false and
 * FindOperator always returns null.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class RemoteSiteFilter :SearchNode
    {



        /// <summary>
        /// Full completion list that Grammar returns when no token is pending; it is filled only in
        /// the constructor.
        /// </summary>
        private ObservableCollection<FieldDescriptor > _fields ;

        /// <summary>
        /// A node created without arguments is attached; FileSystemRootFilter creates its instance
        /// detached instead.
        /// </summary>
        public RemoteSiteFilter ():this(false){}

        
        
        

        protected System.Type dataType = null;
        public RemoteSiteFilter (bool detached )
        {
            _fields  = new ObservableCollection<FieldDescriptor >();
			// Every descriptor below repeats this check, so all of them are built over the record
			// type stored in dataType.
			if (FileSystemSyncView.IsInitialized){
				dataType    =  typeof (RemoteSiteRecord);}
			else{
				dataType    =  typeof (LegacyRemoteSiteRecord);}
        
            FieldDescriptor item ;
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        field    =  new FieldDescriptor2(typeof (RemoteSiteRecord),typeof (string),"__146044633","SiteID",false,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (LegacyRemoteSiteRecord),typeof (string),"__146044633","SiteID",false,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("__146044633","SiteID" , field);
                _fields.Add (item);
            }
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        field    =  new FieldDescriptor2(typeof (RemoteSiteRecord),typeof (string),"_738640145","DomainNameOrIP",false,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (LegacyRemoteSiteRecord),typeof (string),"_738640145","DomainNameOrIP",false,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("_738640145","DomainNameOrIP" , field);
                _fields.Add (item);
            }
            {
                ValueCriterion<string > field ;
				if (FileSystemSyncView.IsInitialized){
			        // ProtocolType accepts only the five strings in this array, and both branches
			        // repeat the same list.
			        field    =  new ValueCriterion<string >(typeof (RemoteSiteRecord),typeof (string),"__732929687","ProtocolType",false,false,new[] {
			            "ftp","pop3","imap","http","skydrive"
			        },true);}
			    else{
			        field    =  new ValueCriterion<string >(typeof (LegacyRemoteSiteRecord),typeof (string),"__732929687","ProtocolType",false,false, new[] {
			            "ftp","pop3","imap","http","skydrive"
			        },true);}

				// Wrapped is a plain string descriptor for the same member name and record type as
				// the criterion.
				if (FileSystemSyncView.IsInitialized){
                    field.Wrapped  = new FieldDescriptor2(typeof (RemoteSiteRecord),typeof (string),"__732929687","ProtocolType",false,false);}
				else{
                    field.Wrapped  = new FieldDescriptor2(typeof (LegacyRemoteSiteRecord),typeof (string),"__732929687","ProtocolType",false,false);}
                field.ContainingNode =this;
                item  = new FieldDescriptor ("__732929687","ProtocolType" , field);
                _fields.Add (item);
            }
            {
                FieldDescriptor2 field ;
				if (FileSystemSyncView.IsInitialized){
			        field    =  new FieldDescriptor2(typeof (RemoteSiteRecord),typeof (string),"_1892205282","SiteName",false,false);}
			    else{
			        field    =  new FieldDescriptor2(typeof (LegacyRemoteSiteRecord),typeof (string),"_1892205282","SiteName",false,false);}
             
                field.ContainingNode =this;
                item  = new FieldDescriptor ("_1892205282","SiteName" , field);
                _fields.Add (item);
            }
            {
                ComparisonNode field ;
				if (FileSystemSyncView.IsInitialized){
	       	 		// "21" converts to 21, while an empty or non-numeric port text converts to
	       	 		// null instead of throwing, which fits the int? field type.
	       	 		field    =  new ComparisonNode(typeof (RemoteSiteRecord),typeof (int?),"_527734837","PortNumber",true,true,v=>{int t;return int.TryParse(v,out t) ?t:(int?)null;} );}
	       	 	else{
	       	 		field    =  new ComparisonNode(typeof (LegacyRemoteSiteRecord),typeof (int?),"_527734837","PortNumber",true,true,v=>{int t;return int.TryParse(v,out t) ?t:(int?)null;} );}


                field.ContainingNode =this;
                item  = new FieldDescriptor ("_527734837","PortNumber" , (FieldMeta)field);
                _fields.Add (item);
            }
            // Attached nodes append '(' and '!' after the fields; the detached instance that
            // FileSystemRootFilter creates has neither.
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
            // Reduced list for a pending token: the sub-expression opener when the node is
            // attached, and empty when it is detached.
            Entries  = new ObservableCollection<FieldDescriptor >();
            if (detached ==false){
                item  = new FieldDescriptor ("","(" , null );
                item.Description = "Sub-expression";
                Entries.Add (item);
            } 
            IsDetached = detached;
        }




        
        public override FilterExpression CreateNode ()
        {return new RemoteSiteFilter (){ Context = Context};}


        public override SearchNode CreateChild (bool isRoot )
        {return new RemoteSiteFilter (){ Context = Context , IsRoot = isRoot};}

        

        public override ObservableCollection<FieldDescriptor >   Grammar

        {get{ 
        // && binds tighter than ||, so a pending open token always selects Entries, while a plain
        // pending token selects Entries only outside an open group.
        if (PendingOpenToken != null || PendingToken != null && IsOpenGroup == false) return Entries;
            return _fields;}}


        public override  bool IsKnownOperator(string  token ){

            // No token starts a navigation from this node, including its own field names.
            return false;
        }



        public override FilterExpression FindOperator(string  token ){
            
            
            
            
                // Every token yields null, since this node has no nested filters to create.
                return null ;
        }





    }






}
